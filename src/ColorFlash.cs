/*
 * Moves a colour around the hue wheel, one channel per frame: red, yellow, green, cyan, blue,
 * magenta, then red again. Subclasses read it through GetColor after calling base.Update.
 */
using UnityEngine;

public class ColorFlash : MonoBehaviour
{
    [Header("State")]
    public Color color;
    public int index;

    [Header("Setting")]
    public float speed = 0.01f;
    public float[] colorVal = new float[3];
    public int subVal = 1;

    public virtual void Start()
    {
        color = Color.white;
        colorVal[0] = 1f;
        colorVal[1] = 0f;
        colorVal[2] = 0f;
        index = 1;
    }

    public virtual void Update()
    {
        // The step is applied per frame, not scaled by time, so at speed 0.01 each leg takes 100
        // frames.
        colorVal[index] += speed * subVal;
        if (subVal > 0 && colorVal[index] >= 1f)
        {
            colorVal[index] = 1f;
            subVal *= -1;
            // After a channel rises to 1, the previous channel falls next; for example, at (1,1,0)
            // the index becomes 0, so red fades.
            index = index - 1 < 0 ? colorVal.Length - 1 : index - 1;
        }
        else if (subVal < 0 && colorVal[index] <= 0f)
        {
            colorVal[index] = 0f;
            subVal *= -1;
            // After a channel falls to 0, the channel two ahead rises; red at 0 gives index 2,
            // which is blue.
            index = (index + 2) % colorVal.Length;
        }
        color = new Color(colorVal[0], colorVal[1], colorVal[2]);
    }

    public Color GetColor()
    {
        return color;
    }
}
