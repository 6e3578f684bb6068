using UnityEngine;

/// <summary>
/// Records which font a label uses (UI tooling).
/// </summary>
public class RecordLabelType : MonoBehaviour
{
    public FontType fontType;
}
