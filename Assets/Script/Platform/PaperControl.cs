/*
 * Animates one falling paper image. Each fixed step counts down from 85: while the count is above
 * 60 it drops 20 units with a random sideways jitter. After that it falls at a random, slowing
 * speed, with jitter only on counts divisible by 3. It destroys its object once the count drops
 * below -2, and its rotation drifts randomly every step.
 */
using UnityEngine;

using AlvoZo;
using UnityEngine.UI;


public class PaperControl : MonoBehaviour {

    private Image myImage;
    float rotatingOfX;
    float rotatingOfY;
    float rotatingOfZ;

    float count = 85;



    void Start () {
        rotatingOfX = Random.Range(-2f, 2f);
        rotatingOfY = Random.Range(-2f, 2f);
        rotatingOfZ = Random.Range(0f, 10f);
       myImage = this.GetComponent<Image>();
    }
	
	void FixedUpdate ()
	{
	    count--;

	    // Below 61 the fall speed shrinks with the count: at 60 a step is 14 to 20 units, at 0 it
	    // is 4 to 10.
	    if (count <= 60)
	    {
	        if (count < -2)
	        {
	            Destroy(gameObject);
	        }
	        //随机左右摆动
	        float moveX = 0;
	        if (count % 3 == 0)
	        {
	            moveX = Random.Range(-15f, 15f);
	        }

	        //掉落的速度
	        float moveY = Random.Range(count/6 + 4, count/6 + 10);


	        //移动下降
	        transform.localPosition = new Vector3(transform.localPosition.x - moveX, transform.localPosition.y - moveY, 0);

	    }
	    else
	    {
            //左右摆动
	        float moveX = Random.Range(-15f, 15f);
	        transform.localPosition = new Vector3(transform.localPosition.x - moveX, transform.localPosition.y-20 , 0);
	    }
        //随机效果的旋转角度
        transform.localRotation = Quaternion.Euler(rotatingOfX,rotatingOfY,rotatingOfZ);
        rotatingOfX += Random.Range(-3f,10f); 
        rotatingOfY += Random.Range(-3f, 10f);
        rotatingOfZ += Random.Range(-3f, 10f);
	}
}
