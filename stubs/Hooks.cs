// Small working replacement for the generated method hooks (On.RoR2): a hook added on BodyCatalog.Init
// runs around the catalog's own Init and calls it through orig.
using System;

namespace On.RoR2
{
    public static class BodyCatalog
    {
        public delegate void orig_Init();
        public delegate void hook_Init(orig_Init orig);

        public static event hook_Init Init;

        // Runs the catalog's own Init inside the hooks, the last one added outermost.
        internal static void Run(orig_Init orig)
        {
            foreach (Delegate hook in Init?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                orig_Init inner = orig;
                orig = () => ((hook_Init)hook)(inner);
            }
            orig();
        }
    }
}
