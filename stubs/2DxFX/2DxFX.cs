// Stand-in for the 2DxFX sprite shader components the game uses (_2dxFX_GrayScale, _2dxFX_Shiny_Reflect,
// _2dxFX_ColorChange). Plain components holding their settings (enabled, _ValueBrightness); no shader is applied.
using UnityEngine;

public class _2dxFX_GrayScale : MonoBehaviour
{
}

public class _2dxFX_Shiny_Reflect : MonoBehaviour
{
}

public class _2dxFX_ColorChange : MonoBehaviour
{
    public float _ValueBrightness = 1f;
}
