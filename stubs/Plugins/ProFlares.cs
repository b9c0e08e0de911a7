// Stand-in for the ProFlares plug-in's ProFlareBatch, which src/ProFlareRTManager.cs holds a
// reference to. It draws lens flares; nothing is drawn here, and src calls none of its members.
using UnityEngine;

public class ProFlareBatch : MonoBehaviour
{
}
