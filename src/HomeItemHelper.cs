/*
 * Holds the NGUI texture and label references, movie id, categories and news flag for one home
 * screen item. Its public fields show in the Unity Inspector.
 */
#region using

using UnityEngine;
using System.Collections.Generic;

#endregion

public class HomeItemHelper : MonoBehaviour
{
	#region PUBLIC VARIABLES

	public UITexture textureImage;
	public UILabel textTitle;
	public UILabel textDesc;
	public UILabel textSponsored;
	public UILabel textAction;
	public UILabel textLoadMore;

	public string movieId;
	public List<string> movieCategory;

	public bool isNews;

	#endregion

	#region UNITY FUNCTIONS

	private void Start () 
	{
	
	}

	private void Update () 
	{
	
	}

	#endregion

	#region REGULAR FUNCTIONS

	public void ButtonClick ()
	{
		// ButtonClick returns at once when movieId is null or empty.
		if (string.IsNullOrEmpty (this.movieId))
		{
			return;
		}
	}

	#endregion
}
