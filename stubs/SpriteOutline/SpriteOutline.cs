// Stand-in for the SpriteOutline component (an outline shader on a sprite). A plain component; nothing is drawn.
using UnityEngine;

public class SpriteOutline : MonoBehaviour
{
}
