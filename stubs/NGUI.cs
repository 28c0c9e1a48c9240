// Stand-in for the NGUI widgets that src/ uses: a label holds its text and alpha, and draws nothing.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
    public float alpha = 1f;
}

public class UITweener : MonoBehaviour { }
