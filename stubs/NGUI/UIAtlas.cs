// Stand-in for NGUI 2.x's UIAtlas (plug-in not shipped): only referenced and assigned to UISprite.atlas.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
