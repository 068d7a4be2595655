// Stand-in for the QuickSDK channel/sign-in SDK: one instance that names the channel this build is for.
namespace quicksdk
{
    public class QuickSDK
    {
        static readonly QuickSDK s_Instance = new QuickSDK();

        public static QuickSDK getInstance() { return s_Instance; }

        /// <summary>The channel id; a build without a channel package is channel 0.</summary>
        public int channelType() { return 0; }
    }
}
