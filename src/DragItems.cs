/*
 * Lets the player equip shop items by releasing them over a grid of slots, and unequip them by
 * releasing them anywhere else. The code acts when the shared selectItem is set and finishDraging
 * is true. Update (a distance box) or OnTriggerStay2D (a tag and collider test) then hands the
 * item to AddToList, which fills the first free slot, applies the item's tool and lays out the
 * grid. The slot count comes from saved capacity, which grows by one through the confirmation
 * handled in Update and AddExtraCapacity.
 */
using UnityEngine;
using System.IO;

public class DragItems : MonoBehaviour
{
	public GameObject arenaRoot ;
	public GameObject arenaShop ;
	public Vector2 boxVector ;
	public string tagName = string.Empty ;
	public int capacity = 1 ;
	public GameObject capacityRoot ;
	public PersianTextFixed capacityText ;
	public GameObject[] capacityEmpty ;
	public int capacityGems = 10 ;

	public int checkStatus ;
	public sfxMan_items sfxManager ;
	public GameObject startSelect;
	/// <summary>
	/// Maps a slot index to its equipped item, and each item's itemsID holds that index or -1 when
	/// unequipped. Only the first capacity entries are used.
	/// </summary>
	private GameObject[] equip_totalLists = new GameObject[10] ;

	void Start()
	{
		UpdateCapacity() ;		
	}
	void OnEnable()
	{
		startSelect.GetComponent<ItemsSelectionScript>().SelectShopOnArena(0,1) ;
	}
	public int PurchaseCapacity()
	{
		int gCounter = 0;
		gCounter = OS_GameplayClass.Upgrade.GetGemsInUpgrades(capacity,1.5f,-10,20) ;
		return gCounter ;
	}
	void Update()
	{
		if(OS_GameplayClass.DragItems.selectItem)
		{
			float distanceX = Mathf.Abs(OS_GameplayClass.DragItems.selectItem.transform.position.x - this.transform.position.x) ;
			float distanceY = Mathf.Abs(OS_GameplayClass.DragItems.selectItem.transform.position.y - this.transform.position.y) ;
			// The item counts as inside when its distance from this object is within boxVector on
			// both axes. With boxVector (2,1), it can be up to 2 units off sideways and 1 unit off
			// vertically. Clearing finishDraging here stops the block below from also treating the
			// item as dropped outside.
			if(distanceX < boxVector.x && distanceY < boxVector.y && OS_GameplayClass.DragItems.finishDraging)
			{
				AddToList(OS_GameplayClass.DragItems.selectItem) ;
				OS_GameplayClass.DragItems.selectItem = null ;
				OS_GameplayClass.DragItems.finishDraging = false ;
			}
			// Released outside the box: the item goes back to the shop at lastPosition. If it held
			// a slot, that slot is emptied and its tool undone by passing -1 as the second
			// argument.
			if(OS_GameplayClass.DragItems.finishDraging)
			{
				GameObject itemsGo = OS_GameplayClass.DragItems.selectItem;
				int id = itemsGo.GetComponent<ItemsSelectionScript>().itemsID ;
				itemsGo.transform.parent = arenaShop.transform ;
				itemsGo.transform.position = itemsGo.GetComponent<ItemsSelectionScript>().lastPosition ;
				if(id > -1 && equip_totalLists[id] != null)
				{
					Debug.Log(OS_OnlineClass.ArenaMode.ItemsManager.shopTabNumber);
					if(OS_OnlineClass.ArenaMode.ItemsManager.shopTabNumber > 0)
					{
						itemsGo.SetActive(false);
					}
					equip_totalLists[id] = null ;
					// strExtra holds fields separated by '|'. Undoing the tool needs only the
					// first field, the tool ID.
					string word = itemsGo.GetComponent<ItemsSelectionScript>().strExtra.Replace("|", "\n");
					string msgText = string.Empty ;
					StringReader reader = new StringReader(word);
					msgText = reader.ReadLine().ToString() ;
					int toolsID = int.Parse(msgText) ;
					reader.Close();
					UseOfTools(toolsID,-1,0,0) ;
					itemsGo.GetComponent<ItemsSelectionScript>().itemsID = -1 ;
					arenaRoot.GetComponent<ArenaManager>().SelectToolsShops(OS_OnlineClass.ArenaMode.ItemsManager.shopTabNumber);
				}
			}
		}
		// The purchase runs only while checkStatus is 1. AddExtraCapacity clears both flags, so it
		// runs once per confirmation.
		if(OS_ProcessorStatic.MessageManager.msgTrue && checkStatus == 1)
		{
			AddExtraCapacity() ;
		}
	}
	void AddExtraCapacity()
	{
		OS_ProcessorStatic.MessageManager.msgTrue = false ;
		checkStatus = 0 ;
		// The price is taken by passing it negated. Only when that call reports success does
		// capacity grow, clamped to 1..6 and saved.
		if(OS_OnlineClass.ArenaMode.BlueGemsEntry(-OS_ProcessorStatic.MessageManager.gemNumber))
		{
			if(sfxManager.addforces) OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.addforces) ;
			capacity ++ ;
			capacity = Mathf.Clamp(capacity,1,6) ;
			OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_Arena_CapacityTools",capacity) ;
			OS_ProcessorStatic.MessageManager.activeMode = true ;
		}
		else
		{
			if(sfxManager.error) OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.error) ;
		}
		OS_ProcessorStatic.MessageManager.msgRoot.SetActive(false) ;
		// Reloads capacity from storage, so the display matches the saved value whether or not the
		// purchase went through.
		UpdateCapacity() ;
	}
	void OnTriggerStay2D(Collider2D collision)
	{
		Debug.Log( OS_GameplayClass.DragItems.selectItem + " , " + collision.gameObject);
		// A second way to equip: the released item touches this trigger and carries tagName.
		if(collision.gameObject.CompareTag(tagName) && OS_GameplayClass.DragItems.selectItem == collision.gameObject && OS_GameplayClass.DragItems.finishDraging)
		{
			AddToList(OS_GameplayClass.DragItems.selectItem) ;
			OS_GameplayClass.DragItems.selectItem = null ;
			OS_GameplayClass.DragItems.finishDraging = false ;
		}
	}
	public void UpdateCapacity()
	{
		capacity = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_Arena_CapacityTools",1) ;
		for(int i = 0 ; i < capacityEmpty.Length ; i ++ )
		{
			Transform[] lockGo  = capacityEmpty[i].GetComponentsInChildren<Transform>(true) ;
			foreach(Transform go in lockGo)
			{
				// Each slot's '_LockItem' child is shown, then hidden again when the slot index is
				// below capacity. With capacity 3, slots 0 to 2 unlock and the rest stay locked.
				if(go.gameObject.name == "_LockItem")
				{
					go.gameObject.SetActive(true) ;
					if(i < capacity) 
					{
						go.gameObject.SetActive(false) ;
					}
				}
			}
		}
		capacityText.text = "" + capacity ;
		capacityText.UpdateText() ;
		if(capacity >= 6)
		{
			capacityRoot.SetActive(false) ;
		}
		else
		{
			capacityRoot.SetActive(true) ;
		}
	}
	void AddToList(GameObject selItem)
	{
		ItemsSelectionScript selItemScript = selItem.GetComponent<ItemsSelectionScript>() ;
		int countWidth = 0 ;
		int backCountWidth = -1 ;
		arenaRoot.GetComponent<ArenaManager>().SelectToolsShops(OS_OnlineClass.ArenaMode.ItemsManager.shopTabNumber);
		for(int i = 0 ; i < capacity ; i ++ )
		{
			if(equip_totalLists[i] == null )
			{
				// An item that already holds a slot is not added again; it just snaps back to
				// lastPosition.
				if(selItemScript.itemsID > -1)
				{
					OS_GameplayClass.DragItems.selectItem.transform.position = selItemScript.lastPosition ;
					break ;
				}
				selItem.transform.parent = this.transform ;
				equip_totalLists[i] = selItem ;
				selItemScript.itemsID = i ;
				// After splitting strExtra on '|', the lines used are 0 for the tool ID, 1 for the
				// power number, 3 for the max number and 5 for the percent. They reach UseOfTools
				// in the order tool ID, max number, power number, percent.
				string word = selItemScript.strExtra.Replace("|", "\n");
				string msgText = string.Empty ;
				StringReader reader = new StringReader(word);
				msgText = reader.ReadLine().ToString() ;
				int toolsID = int.Parse(msgText) ;
				
				msgText = reader.ReadLine().ToString() ;
				int numberPower = int.Parse(msgText) ;
				msgText = reader.ReadLine().ToString() ;
				msgText = reader.ReadLine().ToString() ;
				int maxNumber = int.Parse(msgText) ;
				
				msgText = reader.ReadLine().ToString() ;
				msgText = reader.ReadLine().ToString() ;
				int percentPower = int.Parse(msgText) ;
				reader.Close();
				UseOfTools(toolsID,maxNumber,numberPower,percentPower) ;
				break ;
			}
		}
		
		// A negative itemsID means no free slot was found within capacity, so the item returns to
		// lastPosition and no layout is done.
		if(selItemScript.itemsID < 0)
		{
			OS_GameplayClass.DragItems.selectItem.transform.position = selItemScript.lastPosition ;
			return ;		
		}
		// Lays items out two per row. Where IsOdd2(i) is false, a new row starts at x -1.75;
		// otherwise the item sits 1.75 further right. If IsOdd2 is true for 1, 3 and 5, capacity 6
		// gives rows at y 1.0, -1.25 and -3.5, with x at -1.75 and 0.
		for(int i = 0 ; i < capacity ; i ++ )
		{
			if(OS_GameplayClass.IsOdd2(i))
			{
				backCountWidth ++ ;
				if(equip_totalLists[i] != null)
				{
					equip_totalLists[i].transform.localPosition = new Vector3(-1.75f + backCountWidth * 1.75f,1.0f - countWidth * 2.25f,-0.01f) ;
				}
			}
			else
			{
				if(i == 0)
				{
					backCountWidth ++ ;
				}
				else
				{
					countWidth ++ ;
					backCountWidth = 0 ;
				}
				if(equip_totalLists[i] != null)
				{
					equip_totalLists[i].transform.localPosition = new Vector3(-1.75f,1.0f - countWidth * 2.25f,-0.01f) ;
				}
			}
		}
	}
	void UseOfTools(int id,int toolsID,int maxNumber,int percentPower)
	{
		OS_OnlineClass.ArenaMode.ItemsManager.UseOfTools.StartCreateTools(id,toolsID,maxNumber,percentPower) ;
	}
}
