/*
 * A twinkle effect for a UI Image. Each frame, the alpha moves by step, and the direction flips
 * once the image is fully opaque or fully transparent. Each time the image fades out, it jumps by
 * a random offset if posShake is positive.
 */
using System;
using UnityEngine;

public class Star : MonoBehaviour
{
    public float step = 0.02f;
    private int factor = 1;

    /// <summary>
    /// 动态区域划分
    /// </summary>
    public class areaDisabled
    {
        public float xMin;  //最小x值
        public float xMax;  //最大x值
        public float yMin;  //最小y值
        public float yMax;  //最大y值
    }

    public class areaEnabled
    {
        public float xMin;  //最小x值
        public float xMax;  //最大x值
        public float yMin;  //最小y值
        public float yMax;  //最大y值
    }

    public float stepShake;
    public float posShake;

	// Use this for initialization
	void Start () {
        // Step is randomised once within plus or minus stepShake. For example, 0.02 with 0.005
        // gives a value between 0.015 and 0.025, so a full fade at 0.02 takes about 50 frames.
        step = UnityEngine.Random.Range(step - this.stepShake, step + this.stepShake);
	}
	
	// Update is called once per frame
	void Update () {
        var image = this.gameObject.GetComponent<UnityEngine.UI.Image>();
        if (image != null)
        {
            if (image.color.a >= 1)
                factor = -1;
            else if (image.color.a <= 0)
            {
                factor = 1;
                if (this.posShake > 0)
                {
                    var ori = image.transform.localPosition;
                    // The offset is added to the current position, so successive jumps build on
                    // one another. Z is set to 1.
                    image.transform.localPosition = new UnityEngine.Vector3(ori.x + UnityEngine.Random.Range(-this.posShake, this.posShake),
                        ori.y + UnityEngine.Random.Range(-this.posShake, this.posShake), 1);
                }
            }
                
            image.color = new UnityEngine.Color(image.color.r, image.color.g, image.color.b, image.color.a + (step * factor));

        }
	}
}
