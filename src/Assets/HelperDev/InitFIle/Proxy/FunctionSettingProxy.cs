/*
 * Fixed feature switches for this singleton-registered proxy: the 3DP operation panel is on, while
 * local asset binding and the Unity native skin are both off.
 */
using Autofac;
using UICommon.Proxy;

namespace Proxy3DP
{
    // ReSharper disable once ClassNeverInstantiated.Global
    [Register(Singleton = true)]
    public class FunctionSettingProxy : IFunctionSettingProxy
    {
        /// <summary>
        /// 是否是创作工具业务
        /// </summary>
        public bool IsUse3DpOperationPanel => true;

        public bool IsLocalAssetsBindingEnable => false;

        public bool IsUseUnityNativeSkin => false;
    }

}
