/*
 * Stretches this UI rect to the full screen width and heightRatio times the screen height, then
 * moves it to y = 0, keeping x and z.
 */
using UnityEngine;

[System.Serializable]
public class heighter : MonoBehaviour
{
    public float heightRatio;
    public virtual void Start()
    {
        this.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height * heightRatio);
        this.GetComponent<RectTransform>().position = new Vector3(this.GetComponent<RectTransform>().position.x, 0, this.GetComponent<RectTransform>().position.z);
    }

    public virtual void Main()
    {
    }
}
