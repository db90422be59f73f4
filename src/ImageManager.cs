/*
 * Singleton whose coroutine fills a UITexture from a URL, optionally through a file cache in
 * Application.persistentDataPath, retrying failed downloads.
 */
#region using

using UnityEngine;
using System;
using System.Collections;
using System.IO;

#endregion

public class ImageManager : MonoBehaviour
{
	#region PUBLIC VARIABLES

	public static ImageManager instance;

	#endregion

	#region UNITY FUNCTIONS

	private void Awake ()
	{
		if (instance != null && instance != this)
		{
			Destroy (this.gameObject);
			return;
		}
		instance = this;
	}

	#endregion

	#region REGULAR FUNCTIONS

	/// <summary>
	/// Nothing happens for an empty URL or a null texture. With caching on, a readable cached file
	/// wins; otherwise it downloads up to theRetryCount + 1 times, so 2 gives three tries, and if
	/// all fail the texture is left unchanged.
	/// </summary>
	public IEnumerator LoadCachedImage (string theUrl, UITexture theTexture, string theFileName, int theRetryCount, bool theIsCached)
	{
		if (string.IsNullOrEmpty (theUrl) || theTexture == null)
		{
			yield break;
		}
		// Without a file name the URL's last path part is used, so a path ending in /img/logo.png
		// caches as logo.png.
		string tempFileName = string.IsNullOrEmpty (theFileName) ? Path.GetFileName (new Uri (theUrl).AbsolutePath) : theFileName;
		string tempPath = Path.Combine (Application.persistentDataPath, tempFileName);
		Texture2D tempTexture = new Texture2D (2, 2);
		if (theIsCached && File.Exists (tempPath) && tempTexture.LoadImage (File.ReadAllBytes (tempPath)))
		{
			theTexture.mainTexture = tempTexture;
			yield break;
		}
		Destroy (tempTexture);
		for (int i = 0; i <= theRetryCount; i++)
		{
			using (WWW tempWww = new WWW (theUrl))
			{
				yield return tempWww;
				if (string.IsNullOrEmpty (tempWww.error))
				{
					if (theIsCached)
					{
						File.WriteAllBytes (tempPath, tempWww.bytes);
					}
					theTexture.mainTexture = tempWww.texture;
					yield break;
				}
				Debug.Log ("image failed : " + theUrl + " : " + tempWww.error);
			}
		}
	}

	#endregion
}
