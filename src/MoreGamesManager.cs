/*
 * Shows a scrollable list of other games and switches back to level selection when it closes.
 * openMoreGames destroys the items from the previous opening, then builds one list item for each
 * texture, filling its description and download links by the same index, and finally lays out the
 * grid and resets the scroll view. closeMoreGames hides the root and shows the level selection
 * scroll view and background again. Other code reaches the component through the static instance
 * set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoreGamesManager : MonoBehaviour {

	public  GameObject MoreGamesRoot;
	public  List<Texture> Textures;
	/// <summary>
	/// Indexed in step with Textures, so this list and AndroidUrls need at least as many entries as
	/// Textures, or indexing throws.
	/// </summary>
	public  List<string>  IOSUrls;
	public  List<string>  AndroidUrls;

	public  UIScrollView MoreGamesSV;
	public  UIGrid MoreGamesGrid;
	public  GameObject MoreGamesListItemPrefab;

	private static MoreGamesManager s_singleton;
	public static MoreGamesManager getInstance()
	{
		return s_singleton;
	}

	public void closeMoreGames()
	{
		MoreGamesRoot.SetActive(false);
		ResidentPrefabs.getInstance().LEVEL_SELECTION_SV.SetActive(true);
		ResidentPrefabs.getInstance().LEVEL_SELECTION_BG.SetActive(true);
	}

	
	List<GameObject> m_games = new List<GameObject>();
	public void openMoreGames()
	{
		MoreGamesRoot.SetActive(true);
		MoreGamesGrid.cellHeight = 160;
		MoreGamesGrid.cellWidth  = 200;
		UIGrid grid = this.MoreGamesGrid;

		// Clearing the items from the last opening stops repeated openings from stacking duplicate
		// entries in the grid.
		foreach(GameObject go in m_games)
		{
			NGUITools.Destroy(go);
		}
		m_games.Clear();

		for(int i=0;i<this.Textures.Count;++i)
		{
			GameObject go = NGUITools.AddChild(grid.gameObject, this.MoreGamesListItemPrefab);
			m_games.Add(go);
			MoreGamesListItem mi = go.GetComponent<MoreGamesListItem>();
			mi.Game.mainTexture = Textures[i];
			// Keys are numbered from one, so the first texture (i=0) reads "MORE_GAMES_DESC_1".
			mi.Desc.text = Locale.getString("MORE_GAMES_DESC_"+(i+1));
			mi.DownloadUrlIOS     = IOSUrls    [i];
			mi.DownloadUrlAndroid = AndroidUrls[i];
		}

		// Runs after every child is added so the new items are laid out in the 200 by 160 cells.
		// Only then is the scroll view reset to the start of the list.
		MoreGamesGrid.Reposition();

		MoreGamesSV.ResetPosition();
	}

	void Awake()
	{
		s_singleton = this;
	}
}
