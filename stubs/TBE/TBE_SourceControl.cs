// Stand-in for the spatialiser plug-in's source component, which can't be had here: it
// spatialises nothing, and its enabled flag is what the game switches.
using UnityEngine;

namespace TBE.Components
{
    public class TBE_SourceControl : MonoBehaviour
    {
    }
}
