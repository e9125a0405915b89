/*
 * Loads sprites, animator controllers and prefabs from fixed folders under Resources, keyed by
 * name.
 */
using UnityEngine;
using UnityEngine.UI;

//资源管理器：从Resources加载
public class ResManager : Singleton<ResManager> {
	public object Init() {
		return null;
	}

	public Sprite LoadSprite(string name) {
		return Resources.Load<Sprite>("Sprites/" + name);
	}

	public RuntimeAnimatorController LoadAnim(string name) {
		return Resources.Load<RuntimeAnimatorController>("Anims/" + name);
	}

	public GameObject LoadPrefab(string name) {
		// Every call makes a new instance, so repeated loads give separate objects.
		return GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/" + name));
	}

	//新建一个显示该图片的物体
	public Image LoadImage(string name) {
		// The new object is named after the sprite and has no parent, so the caller must place it.
		Image image = new GameObject(name).AddComponent<Image>();
		image.sprite = LoadSprite(name);
		return image;
	}
}
