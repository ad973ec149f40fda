// Stand-in for the editor's UICommon: the feature switches.
namespace UICommon.Proxy
{
    public interface IFunctionSettingProxy
    {
        bool IsUse3DpOperationPanel { get; }

        bool IsLocalAssetsBindingEnable { get; }

        bool IsUseUnityNativeSkin { get; }
    }
}
