/*
 * Hands Unity's linker an extra link.xml during builds, located from this script's own source path
 * at build time.
 */
#nullable enable
using System.IO;
using UnityEditor.Build;
using UnityEditor.Build.Reporting;
using UnityEditor.UnityLinker;

namespace OpenAI
{
    public class LinkXmlTransferer : IUnityLinkerProcessor, IOrderedCallback
    {
        /// <summary>
        /// Zero places this processor among other ordered build callbacks.
        /// </summary>
        int IOrderedCallback.callbackOrder => 0;

        public string GenerateAdditionalLinkXmlFile(BuildReport report, UnityLinkerBuildPipelineData data)
        {
            // Dynamically determine the path to the link.xml file based on the current script location.
            var editorScriptDirectory = Directory.GetParent(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()).FullName;
            // For a script under .../001_OpenAI/src, this yields .../001_OpenAI, so the result is
            // .../001_OpenAI/Runtime/link.xml.
            var packageDirectory = Directory.GetParent(editorScriptDirectory).FullName;
            var packageResourcesDirectory = Path.Combine(packageDirectory, "Runtime", "link.xml");

            return packageResourcesDirectory;
        }


        /// <summary>
        /// Nothing runs before or after linking.
        /// </summary>
        public void OnBeforeRun(BuildReport report, UnityLinkerBuildPipelineData data)
        {
        }


        public void OnAfterRun(BuildReport report, UnityLinkerBuildPipelineData data)
        {
        }

    }
}
