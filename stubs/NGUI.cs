// Stand-in for the NGUI widgets: components that keep the values the scripts set; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public virtual string text { get; set; }
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
}

public class UIRoot : MonoBehaviour
{
    public bool fitWidth;
    public bool fitHeight;
}

public class UIAnchor : MonoBehaviour
{
}
