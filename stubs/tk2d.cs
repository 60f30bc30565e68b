// Stand-in for the 2D Toolkit components that SellingScript uses and that
// src/tk2dRuntime/ISpriteCollectionForceBuild.cs names. It draws nothing; it holds the values.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public int spriteId;
    public int SortingOrder;
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
