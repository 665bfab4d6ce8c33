// Stand-in of the Curvy spline asset's generator: CurvyGenerator, the MonoBehaviour whose child
// objects carry the modules. It is initialized on its Start (or by Initialize), after which
// references to its modules' output slots resolve.
using UnityEngine;

namespace FluffyUnderware.Curvy.Generator
{
    public class CurvyGenerator : MonoBehaviour
    {
        /// <summary>
        /// Background colour of build modules.
        /// </summary>
        public static readonly Color BuildModuleColor = new Color(0.75f, 1f, 0.75f);

        bool mInitialized;

        public bool IsInitialized
        {
            get { return mInitialized; }
        }

        void Start()
        {
            Initialize();
        }

        /// <summary>
        /// Sets up the slots of every module below this object and marks the generator initialized.
        /// </summary>
        public void Initialize()
        {
            CGModule[] modules = GetComponentsInChildren<CGModule>();
            for (int i = 0; i < modules.Length; i++)
                modules[i].SetupSlotsINTERNAL();
            mInitialized = true;
        }

        /// <summary>
        /// The module below this object whose name is moduleName, or null. Modules that answer
        /// data on request (IOnRequestProcessing) are skipped unless includeOnRequestProcessing.
        /// </summary>
        public CGModule GetModule(string moduleName, bool includeOnRequestProcessing)
        {
            CGModule[] modules = GetComponentsInChildren<CGModule>();
            for (int i = 0; i < modules.Length; i++)
            {
                if (!includeOnRequestProcessing && modules[i] is IOnRequestProcessing)
                    continue;
                if (modules[i].name == moduleName)
                    return modules[i];
            }
            return null;
        }
    }
}
