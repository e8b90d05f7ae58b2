// Stand-in for the app-package SDK: this stand-in device has no other app installed.
using UnityEngine;

namespace ActPackageAPI
{
    public class InstallCheckPlugin : MonoBehaviour
    {
        public bool isInstalled(string packageName) => false;
    }
}
