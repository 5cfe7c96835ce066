// Stand-in of PostEffect, the camera's CRT screen effect: there is no rendering, so it is a
// Behaviour whose enabled flag the front end turns on and off.
using UnityEngine;

public class PostEffect : MonoBehaviour
{
}
