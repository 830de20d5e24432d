/*
 * Registers a studio add-in that contributes no node commands to the studio.
 */
using VALRELIO.Runtime.Core;
using VALRELIO.Studio.Extensibility;

namespace VALRELIO.StudioAddin.IStudioIntegration.Addin
{
    [StudioAddin]
    public class IStudioIntergrationAddin : StudioAddinBase
    {
        /// <summary>
        /// Query commands.
        /// </summary>
        /// <returns></returns>
        public override IStudioNodeCommand[] QueryCommands()
        {
            // An empty array, not null, is returned.
            return new IStudioNodeCommand[] { };
        }
    }
}
