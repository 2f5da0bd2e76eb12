/*
 * Builds the leaderboard row list from a LeaderboardItemCollection. Init stores the collection and
 * creates rows at once. Show clears the list and rebuilds it after a delay, and Hide stops any
 * pending rebuild and destroys all rows. Each row's avatar click becomes a mod_player_info event.
 * When a record has a URL, its avatar is downloaded and handed to the row only if the row is still
 * listed.
 */
using System.Collections;
using System.Collections.Generic;
using ru.evrevex.logic;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardComponentView : GameComponentBase, IGameComponent
{
	/// <summary>
	/// Chooses the row layout: leader rows get score, nickname and the self flag, while other rows
	/// also get the place first.
	/// </summary>
	public bool isLeaders;
    public GameObject content;
    public GameObject itemPrefab;
    public Downloader downloader;
	
	private LeaderboardItemCollection collection;
	/// <summary>
	/// The rows currently alive. The download callback checks this list before setting an avatar.
	/// </summary>
	private List<IGameComponent> views = new List<IGameComponent>();
	
	public override event DLogicEvent OnResult;
	
	public override void Show(params object[] args)
	{
		Hide();
		StartCoroutine(ShowViews());
	}
	
	private IEnumerator ShowViews()
	{
		// Items are created 0.3 seconds after showing; Show first removes any items created
		// earlier by Init, so each record gets one row.
		yield return new WaitForSeconds(0.3f);
		
		// Init must have run first, since this reads the stored collection.
		for(int i = 0; i < collection.Count; i++)
		{
			CreateItem(collection[i]);
		}
	}
	
	public override void Hide(params object[] args)
	{
		// A show still waiting to create its items is stopped.
		StopAllCoroutines();
		while(views.Count > 0)
		{
			views[0].Do("Destroy");
			// Each row is told to destroy itself before it leaves the list.
			views.Remove(views[0]);
		}
	}
	
	public void Init(params object[] args)
	{
		args = args[0] as object[];
		
		collection = (LeaderboardItemCollection) args[0];
		
		for(int i = 0; i < collection.Count; i++)
		{
			CreateItem(collection[i]);
		}
	}
	
    private void CreateItem(LeaderboardItemModel record)
    {
    	GameObject go = Instantiate(itemPrefab);
    	// Every row gets the same name, built from the collection size (item_9 for ten records),
    	// rather than the row's own index.
    	go.name = "item_" + (collection.Count - 1);
    	go.transform.SetParent(content.transform, false);
    	
    	IGameComponent item = go.GetComponent<IGameComponent>();
    	
    	if(isLeaders)
    	{
    		// Arguments after the command name follow the row type's expected order, ending with
    		// the record itself.
    		item.Do("Init", record.Score, record.Nickname, record.ItsMe, record);
    		
    		(item as LeaderboardLeaderItemView).OnAvatarClick += (object[] args) =>
            {
				// The handler receives the row as its first argument and reports the row model's
				// Id and its current avatar sprite.
				OnResult(this, new LogicEventArgs("mod_player_info", (args[0] as LeaderboardLeaderItemView).model.Id, (args[0] as LeaderboardLeaderItemView).avatarImage.sprite));
            };
    	}
    	else
    	{
    		item.Do("Init", record.Place, record.Score, record.Nickname, record.ItsMe, record);
    		
    		(item as LeaderboardScoreItemView).OnAvatarClick += (object[] args) =>
            {
				OnResult(this, new LogicEventArgs("mod_player_info", (args[0] as LeaderboardScoreItemView).model.Id, (args[0] as LeaderboardScoreItemView).avatarImage.sprite));
            };
    	}
    	
    	views.Add(item);
    	
    	// Records without an avatar URL start no download.
    	if(!string.IsNullOrEmpty(record.Url))
		{
			DownloadRequest request = new DownloadRequest();
			
			request.url = record.Url;
			request.onFinished = OnGotAvatarImage;
			// The row travels with the request, so the callback knows which row the image belongs
			// to.
			request.CustomData = new object[]{item};
			
			downloader.download(request);
		}
    }
	
	private void OnGotAvatarImage(DownloadRequest dr)
    {
        // was there an error?
        if (dr.DownloadResult.error != null)
        {
            // On a download error, the row keeps its current avatar.
            return;
        }
        
        Texture2D texture = dr.DownloadResult.texture;
        // The sprite covers the whole texture and uses a centered pivot.
        Rect rec = new Rect(0, 0, texture.width, texture.height);
        // A row destroyed by Hide while its download was pending is no longer in views, so the
        // late image is dropped.
        if(views.IndexOf((IGameComponent) dr.CustomData[0]) > -1)
        {
        	(dr.CustomData[0] as IGameComponent).Do("SetAvatar", Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f)));
        }
    }
}
