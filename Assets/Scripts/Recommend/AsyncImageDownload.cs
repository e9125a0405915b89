/*
 * Downloads images by URL and caches them as sprites, so repeat requests are filled at once.
 * GetInstance creates one hidden GameObject to host the coroutines. A failed download caches
 * nothing, so a later call for that URL tries again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//异步下载图片，按地址缓存
public class AsyncImageDownload : MonoBehaviour
{
    private static AsyncImageDownload _instance;
    private Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

    public static AsyncImageDownload GetInstance()
    {
        if (_instance == null)
        {
            // Lazily made, and every later call returns the same object and cache.
            _instance = new GameObject("AsyncImageDownload").AddComponent<AsyncImageDownload>();
        }
        return _instance;
    }

    public void SetAsyncImage(string url, Image image)
    {
        if (_sprites.ContainsKey(url))
        {
            // A cached URL is assigned at once, with no download.
            image.sprite = _sprites[url];
            return;
        }
        // Two requests for an uncached URL both download, and the later one to finish overwrites
        // the cache entry.
        StartCoroutine(Download(url, image));
    }

    private IEnumerator Download(string url, Image image)
    {
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            // Polls once per frame until the request completes.
            yield return null;
        }
        // The 2x2 size is only a start, because LoadImage resizes the texture to the decoded
        // image.
        Texture2D texture = new Texture2D(2, 2);
        // On a network error or undecodable bytes, the image keeps its current sprite.
        if (www.error != null || !texture.LoadImage(www.bytes))
        {
            Debug.Log("image download failed: " + url + " " + www.error);
            yield break;
        }
        // Uses the whole texture, a centred pivot and 100 pixels per unit.
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f);
        _sprites[url] = sprite;
        image.sprite = sprite;
    }
}
