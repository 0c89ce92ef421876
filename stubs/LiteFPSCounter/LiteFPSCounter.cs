// Stand-in for OmniSAR Technologies' Lite FPS Counter: a component the game only looks for; it shows nothing.
using UnityEngine;

namespace OmniSARTechnologies.LiteFPSCounter
{
    public class LiteFPSCounter : MonoBehaviour { }
}
