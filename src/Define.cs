/*
 * Declares native functions linked into the player binary through DllImport("__Internal"). They
 * cover loading the store, starting each purchase, checking whether purchases and the network are
 * available, and asking for a rating.
 */
using System.Runtime.InteropServices;

public static class Define
{
    #region 内购
    [DllImport("__Internal")]
    public static extern void loadStore();              //载入内购信息
    [DllImport("__Internal")]
    public static extern void productId099();
    [DllImport("__Internal")]
    public static extern void productId299();
    [DllImport("__Internal")]
    public static extern void productId499();
    [DllImport("__Internal")]
    public static extern void productId999();
    /// <summary>
    /// Returns the native side's answer on whether purchases can be made right now.
    /// </summary>
    [DllImport("__Internal")]
    public static extern bool canMakePurchases();       //检查能否内购
    #endregion 
    [DllImport("__Internal")]
    public static extern bool connectedToNetwork();     //链接网络
    [DllImport("__Internal")]
    public static extern void rating();                 //五星好评
}
