/*
 * Empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

namespace AssetBundleControl.LocalDownloads
{
    public class LoadSceneController : MonoBehaviour
    {
    }
}
