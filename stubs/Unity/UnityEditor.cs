// Stand-in of Unity's editor build interfaces, not the editor itself: only what LinkXmlTransferer
// implements and the example calls.
namespace UnityEditor.Build
{
    public interface IOrderedCallback
    {
        int callbackOrder { get; }
    }
}

namespace UnityEditor.Build.Reporting
{
    public class BuildReport { }
}

namespace UnityEditor.UnityLinker
{
    public class UnityLinkerBuildPipelineData { }

    public interface IUnityLinkerProcessor : Build.IOrderedCallback
    {
        string GenerateAdditionalLinkXmlFile(Build.Reporting.BuildReport report, UnityLinkerBuildPipelineData data);
    }
}
