/*
 * Spawns falling paper effects. Awake preloads spawnMaxNumber random images, f1 to f10, into a
 * pool of inactive children. Every half second Update takes spawnMaxNumber objects from the pool,
 * places them at random points above the pool origin and gives each a PaperControl to make it
 * fall. CreateEffect picks a random pooled object, or loads a new one when the pool is empty, then
 * activates it and removes it from the pool. RemoveEffect returns an object by deactivating it and
 * parenting it under the pool.
 */
using UnityEngine;
using System.Collections.Generic;

using AlvoZo;

public class TexiaoPool : MonoBehaviour
{



    public GameObject spawnGameObject;
    public int spawnMaxNumber;
    public List<GameObject> spawnPool = new List<GameObject>();
    private int count;
    private float time = 0;
   
    /// <summary>
    /// Static handle to the last instance whose Awake ran.
    /// </summary>
    public static TexiaoPool instance;

    

    void Awake ()
    {
        instance = this;
       


        //一开始先获取特效池中的特效
       for (int i=0;i< spawnMaxNumber;i++)
       {
            // The integer Random.Range excludes its max, so the index is 1 to 10.
            int imageIndex = UnityEngine.Random.Range(1, 11);

            spawnGameObject= ResManager.Instance.LoadImage("f" + imageIndex).gameObject;
            if (spawnGameObject == null)
            {
                return;
            }
            AddToPool(spawnGameObject);
            
        }    
    }



    //将提前获取的特效保存到特效集合中
    void AddToPool(GameObject obj)
    {
        RemoveEffect(obj);
    }


    //创建一个特效
    public GameObject CreateEffect()
    {

        GameObject spawnedEffect = null;
        int index = 0;
        //判断集合中是否还有特效
        if (spawnPool.Count != 0)
        {
            //随机获取一个特效出来
            index = UnityEngine.Random.Range(0, spawnPool.Count);
            spawnedEffect = spawnPool[index];
       
        }
        else
        {
            //如果集合中没有特效，那么就重新获取一个特效
            int imageIndex = UnityEngine.Random.Range(1, 11);

             // Empty pool: load and pool a new image; it becomes element 0, which is the index
             // removed below.
             spawnedEffect = ResManager.Instance.LoadImage("f" + imageIndex).gameObject;

            //重新获取后，保存在集合中
            AddToPool(spawnedEffect);

        }
        
        //让该特效显示
        spawnedEffect.SetActive(true);
        //修改该特效的树形结构
        spawnedEffect.transform.SetParent(null);
        //将该特效移除库存集合
        spawnPool.RemoveAt(index);
        return spawnedEffect;
    }



    //将特效移除显示集合，保存到库存集合
    public void RemoveEffect(GameObject effect)
    {


        spawnPool.Add(effect);
        //设置不显示
        effect.SetActive(false);
        effect.transform.SetParent(transform);
    }


    //特效的生成
	void Update ()
    {

        time += Time.deltaTime;
        // Every half second a full batch of spawnMaxNumber effects is launched; time resets to 0,
        // so any overshoot past 0.5 s is dropped.
        if (time> 0.5f)
        {
            time = 0;

            for (int i = 0; i < spawnMaxNumber; i++)
            {
                //获取特效
                GameObject obj = CreateEffect();
                // Parented under the pool again after CreateEffect detached it, so the
                // localPosition below is relative to this object.
                obj.transform.SetParent(transform);
                //修改特效显示的位置
                int randX = Random.Range(-400, 400);
                int randY = Random.Range(500, 1000);
                obj.transform.localPosition = new Vector3(randX, randY, 0);
                obj.transform.localScale = new Vector3(1, 1, 1);
                //特效运动代码添加
                PaperControl cp = obj.GetComponent<PaperControl>();
                //如果为空，那么添加
                if (cp==null)
                {
                    // A new object gets a fresh component whose Start picks a random rotation; a
                    // reused one keeps its existing component, which is re-enabled.
                    cp = obj.AddComponent<PaperControl>();
                }
                else
                {
                    //运动脚本开启
                    cp.enabled=true;
                }
                
                


            }
        }
        
		
	}


}
