/*
 * Shows the player's item collections in a scroll list. SetWidgets takes a collections widget and
 * passes on only the collections marked for display, in their original order. Clicks on list items
 * are reported upward as an "iteminfo"/"collectitem" category request that carries the id, the
 * item and its sprite.
 */
using UnityEngine;
using System.Collections.Generic;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class PPCollectionsView : PlayerProfileComponentBase, IGameComponent {

	public PPCollectionsScrollController scrollController;
	IWidget itemCollectionsWidget;
	public override event MainGameController.DChanged OnButtonClick;

	void Start () {
		Localization ();
		OnButtonClick += (object[] a) => {};
		// Start subscribes to every view the scroll controller holds, so those views must already
		// exist before this runs.
		for (int i = 0; i < scrollController._views.Length; i++) {
			scrollController._views[i].OnItemClick += HandleOnItemClick;;
		}

	}

	void HandleOnItemClick (object[] args)
	{

		Debug.Log ("HandleOnItemClick PPCollectionsView");
		OnButtonClick("btn_category", "iteminfo", "collectitem", (string)args[0], (CollectItem)args[1],(Sprite)args[2]);
	}
		
	public override void Show(params object[] args){
		rectTransform.localScale = new Vector3 (1, 1, 1);
		scrollController.scrollIsActive = true;
	}
	public override void Hide(params object[] args){
		scrollController.scrollIsActive = false;
		// Zero width and depth hide the panel while its height stays at one.
		rectTransform.localScale = new Vector3 (0, 1, 0);
	}
	public void SetWidgets(params object[] args){
		// Arguments arrive wrapped; the inner first element is the collections widget.
		args = args [0] as object[];
		itemCollectionsWidget = (IWidget)args [0];
		List<ItemCollection> collections = new List<ItemCollection>();
		foreach (var item in (itemCollectionsWidget as ItemCollectionsWidget).collections)
		{
			if (item.isDisplay) {
				collections.Add (item);
			}
		}
		scrollController.SetCollections(collections);
	}

}
