/*
 * Puts Unity's Social API behind a lazily found or created singleton component. Start
 * authenticates the local user and stores the outcome in m_isSocialConnect. The report and load
 * methods then pass data to the platform and only log each asynchronous result. None of them read
 * m_isSocialConnect before calling the platform.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

//声明游戏单例
public class SocialManager : MonoBehaviour
{
    public static SocialManager _instance;
    public bool m_isSocialConnect = false;


    /// <summary>
    /// Clearing the static reference on quit makes a later Instance call search the scene again
    /// instead of returning this component.
    /// </summary>
    public void OnApplicationQuit()
    {
        _instance = null;
    }

    //获取SocialManager的实例
    public static SocialManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // An existing SocialManager in the scene is reused first. A new GameObject is
                // created only when none is found, so repeated calls share one component.
                _instance = FindObjectOfType(typeof(SocialManager)) as SocialManager;
                if (_instance == null)
                    _instance = new GameObject("SocialManager").AddComponent<SocialManager>();
            }
            return _instance;
        }
    }

    // Use this for initialization
	void Start () 
    {
        // The callback runs later, when the platform answers, so m_isSocialConnect stays false
        // until authentication succeeds.
        Social.localUser.Authenticate( success =>
        {
            if (success)
            {
                m_isSocialConnect = true;
                Debug.Log("Authentication successful");
                string userInfo = "Username: " + Social.localUser.userName + 
                    "\nUser ID: " + Social.localUser.id + 
                    "\nIsUnderage: " + Social.localUser.underage;
                Debug.Log(userInfo);
            }
            else
            {
                m_isSocialConnect=false;
                Debug.Log("Authentication failed");
            }    
        });

	}
    //上传排行榜数据，以得到相应的称号
    public void ReportScore(int a_score,string a_board)
    {
        // a_board names the leaderboard. The outcome is only logged and nothing is retried.
        Social.ReportScore(a_score, a_board,success =>
        {
            Debug.Log(success ? "Reported " + a_board + " " + a_score + "successfully" : "Failed to report " + a_board + " " + a_score );
        });
    }

    public void ReportProgress(string a_achievementID, double a_progress)
    {
        // a_progress goes straight to the platform as the completion percentage, and a failure is
        // only logged.
        Social.ReportProgress(a_achievementID, a_progress, result =>
        {
            if (result)
            {
                Debug.Log("Successfully reported achievement progress :" + a_achievementID + " " + a_progress);
            }
            else
            {
                Debug.Log("Failed to report achievement :" + a_achievementID + " " + a_progress);
            }
            
        });

    }
    //实现已经完成的成就集合
    public void Reset()
    {
        // Loads the achievements reported for the local user and logs one tab-indented line for
        // each; no progress is changed.
        Social.LoadAchievements(achievements =>
        {
            // An empty result logs a single message instead of the list.
            if (achievements.Length > 0)
            {
                Debug.Log("Got " + achievements.Length + " achievement instances");
                string myAchievements = "My achievements:\n";
                foreach (IAchievement achievement in achievements)
                {
                    myAchievements += "\t" +
                        achievement.id + " " +
                        achievement.percentCompleted + " " +
                        achievement.completed + " " +
                        achievement.lastReportedDate + "\n";
                }
                
                Debug.Log(myAchievements);
            }
            else
                Debug.Log("No achievements returned");
        });
    }
}
