/*
 * Drives a stack of UI menus. Each entry in menus pairs a GameObject with a time scale and
 * show/hide side effects, and menusHistory holds the open menus with the current one at index 0.
 * OpenMenu shows a menu, moves it to the front and applies its time scale. CloseMenu and
 * CloseCurrentMenu remove it, reactivate the new front and restore that menu's time scale, or
 * restore the saved resetTimeScale once the history is empty. Every show or hide goes through
 * SetMenuState, and every change is announced through menuChanged. MessageBox reuses the same
 * stack for menus that carry a MessageMenu.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using WelbeVel;
namespace WelbeVel.Menus {
	public class MenuManager : MonoBehaviour {

		public bool closeParentMenu = false;

		public Menu[] menus;


		private Dictionary<MessageType,MessageWindowsInfo> messagesWindows = new Dictionary<MessageType,MessageWindowsInfo>();
		private List<Menu> menusHistory = new List<Menu>();



		[System.NonSerialized]
		private static MenuManager _instance;
		public static MenuManager instance { 
			get{ 
				if(_instance == null){
					_instance = FindObjectOfType(typeof(MenuManager)) as MenuManager;
				}
				return _instance;
			}
		}	


		/// <summary>
		/// Time scale to restore when the last menu closes; captured in Start and again whenever a
		/// menu opens onto an empty history.
		/// </summary>
		private float resetTimeScale;

		public int startupMenu = -1;
		public bool saveMenuToHistory = true;

		public int pauseMenu = -1;

		public System.Action<Menu> menuChanged;

		private bool started;
		/// <summary>
		/// Accumulates scaled seconds, so it stops growing while time scale is 0;
		/// OnApplicationPause ignores events until it reaches 2.
		/// </summary>
		private float count;

		/// <summary>
		/// Null when no menu is open.
		/// </summary>
		public Menu currentMenu{
			get{ 
				if(menusHistory.Count != 0)
					return menusHistory[0];
				return null;
			}

		}

		protected void Awake(){
			if(!_instance)
				_instance = this;
			
			// Indexes message menus by type; if two menus share a MessageType, only the first in
			// the array is registered.
			for(int i = 0;i < menus.Length;i++){
				Menu menu = menus[i];
				MessageMenu msgMenu = menu.menu.GetComponent<MessageMenu>();
				if(msgMenu != null && !messagesWindows.ContainsKey(msgMenu.messageType)){
					
					MessageWindowsInfo messageInfo = new MessageWindowsInfo();
					messageInfo.index = i;
					messageInfo.messageMenu = msgMenu;
					messagesWindows.Add(msgMenu.messageType, messageInfo );
				}

				if(menu.menu != null){
					// to call the awake function in the menu
					menu.menu.SetActive(true);
					menu.menu.SetActive(false);

				}

			}
		}


		protected void Start(){
			
			resetTimeScale = Time.timeScale;
			if(startupMenu >= 0)
				OpenMenu(startupMenu, closeParentMenu, saveMenuToHistory);

			started = true;

		}

		/// <summary>
		/// Afterwards currentMenu is null and listeners receive null.
		/// </summary>
		public void CloseAllMenus(){
			Time.timeScale = resetTimeScale;
			if(menus == null)
				return;
			
			foreach(var menu in menus){
				if(menu.menu != null && menu.menu.activeSelf){
					SetMenuState(menu, false);
				}
			}

			menusHistory.Clear();
			MenuChanged(null);
		}

		public Menu OpenMenu(string name,bool closeParent = false, bool saveInHistory = true){
			// FindIndex returns -1 when no entry's name matches, which the int overload turns into
			// a null result.
			var index = System.Array.FindIndex(menus, m => m.name == name);
			return OpenMenu(index, closeParent, saveInHistory);
		}

		public Menu OpenMenu(int index, bool closeParent = false, bool saveInHistory = true){
			if(index < 0 || index >= menus.Length)
				return null;
			
			// Reopening the menu already on top changes nothing, so its effects and analytics are
			// not repeated.
			if(currentMenu == menus[index])
				return currentMenu;
			
			// Only the first menu of a stack records the pre-menu time scale; nested menus keep
			// the original value.
			if(menusHistory.Count == 0)
				resetTimeScale = Time.timeScale;
			
			// The previous top is hidden but stays in the history, so closing this menu brings it
			// back.
			if(closeParent){
				if(menusHistory.Count != 0){
					SetMenuState(menusHistory[0], false);
				}
			}

			Menu menu = menus[index];
			SetMenuState(menu, true);
			MenuChanged(menu);

			// The field defaults to 0, which pauses gameplay while the menu is on top.
			Time.timeScale = menu.timeScale;

			if(saveInHistory)
				AddMenusToHistory(menu);

			return menu;
		}

		/// <summary>
		/// Matches the GameObject's name, not the Menu.name field that OpenMenu(string) uses; with
		/// no match, index stays -1 and the call does nothing.
		/// </summary>
		public void CloseMenu(string name){
			int index = -1;
			for(int i = 0; i < menus.Length; i++){
				if(menus[i].menu.name == name){
					index = i;
					break;
				}
			}

			CloseMenu(index);
		}

		public void CloseMenu(int index){
			if(index < 0 || index >= menus.Length)
				return;

			Menu menu = menus[index];
			menu.menu.SetActive(false);
			
			SetMenuState(menu,false);

			RemoveMenuFromHistory(menu);

			if(menusHistory.Count != 0){
				Time.timeScale = menusHistory[0].timeScale;
				SetMenuState(menusHistory[0], true);
				MenuChanged(menusHistory[0]);
			}else{
				Time.timeScale = resetTimeScale;
				MenuChanged(null);
			}

		}

		/// <summary>
		/// With an empty history it still restores resetTimeScale and reports null.
		/// </summary>
		public void CloseCurrentMenu(){
			if(menusHistory.Count != 0){
				SetMenuState(menusHistory[0], false);
				RemoveMenuFromHistory(menusHistory[0]);

				if(menusHistory.Count != 0){
					Time.timeScale = menusHistory[0].timeScale;
					SetMenuState(menusHistory[0], true);
					MenuChanged(menusHistory[0]);
				}
			}

			if(menusHistory.Count == 0){
				Time.timeScale = resetTimeScale;
				MenuChanged(null);
			}
		}

		/// <summary>
		/// Opens the pause menu when the app resumes, but only after two seconds of scaled play,
		/// only when a pause menu is configured, and only when no menu is already open.
		/// </summary>
		public void OnApplicationPause(bool pauseStatus){
			if(!started || count < 2)
				return;
			
			if(pauseMenu == -1 || currentMenu != null)
				return;
			
			if(!pauseStatus)
				OpenMenu(pauseMenu,false, true);
			
			// OpenMenu has just applied the pause menu's own time scale; this short delayed call
			// then forces the game to 0 regardless of that value.
			if(!pauseStatus)
				DOVirtual.DelayedCall(0.01f, () => Time.timeScale = 0f);


		}
		void Update(){
		 
			count += Time.deltaTime;
		}

		#region Message Menus Settings
		public MessageMenu MessageBox(string message, MessageType messageType = MessageType.Default, System.Action onConformClick = null, System.Action onCancelClick = null){
			return MessageBox(message, string.Empty, messageType, onConformClick, onCancelClick);
		}
		/// <summary>
		/// Returns null if no menu is registered for the type. Callbacks are added as extra
		/// listeners on the MessageMenu's events, not as replacements.
		/// </summary>
		public MessageMenu MessageBox(string message, string titel = "", MessageType messageType = MessageType.Default, System.Action onConformClick = null, System.Action onCancelClick = null){
			if(!messagesWindows.ContainsKey( messageType))
				return null;

			MessageWindowsInfo messageInfo = messagesWindows[messageType];

			OpenMenu(messageInfo.index, false, true);

			messageInfo.messageMenu.message = message;
			messageInfo.messageMenu.titel = titel;

			if(onConformClick != null)
				messageInfo.messageMenu.onConformClick.AddListener(() => onConformClick());
			
			if(onCancelClick != null)
				messageInfo.messageMenu.onCancelClick.AddListener(() => onCancelClick());
			
			return messageInfo.messageMenu;
		}

		public enum OnClickType{
			None,
			Diasable,
			Close
		}
		#endregion
		#region functions

		/// <summary>
		/// Moves an existing entry to the front or inserts a new one; an entry already at index 0
		/// is left alone, so no menu appears twice.
		/// </summary>
		private void AddMenusToHistory(Menu menu){
			int index = menusHistory.IndexOf(menu);
			if(index != 0 && index != -1)
				menusHistory.RemoveAt(index);

			if(index != 0)
				menusHistory.Insert(0, menu);
		}

		private void RemoveMenuFromHistory(Menu menu){
			if(menusHistory.Count == 0)
				return;
			
			menusHistory.Remove(menu);
		}

		/// <summary>
		/// The GameObject is toggled before the effects and interface calls, so handlers run on a
		/// menu that is already active or inactive.
		/// </summary>
		protected void SetMenuState(Menu menu, bool value){
			if(menu != null){
				
				menu.menu.SetActive(value);

				if(value){
					PlayObjectEffect(menu.menuActive);
					FunctionCall<IMenuActive>(menu.menu, "MenuActive");
				}else{
					PlayObjectEffect(menu.menuInActive);
					FunctionCall<IMenuInActive>(menu.menu, "MenuInActive");
				}

				AnalyticsManager.instance.CreateEvent("menus", menu.name);
			}
		}

		protected void PlayObjectEffect(ObjectEffect[] objectEffects){
			if(objectEffects == null)
				return;
			
			foreach(var obj in objectEffects){
				if(obj.gameObject == null)
					continue;
				
				obj.gameObject.SetActive(obj.enable);
			}

		}

		protected void MenuChanged(Menu menu){
			if(menuChanged != null)
				menuChanged(menu);

			if(menu != null)
				AnalyticsManager.instance.CreateScreen(menu.name);
		}

		/// <summary>
		/// Finds the named method on interface T by reflection and invokes it on every component of
		/// the menu that implements T.
		/// </summary>
		protected void FunctionCall<T>(GameObject menu, string methodName, object[] paratmeters = null) where T : class {
			T[] scripts = menu.GetComponents<T>();
			if(scripts == null)
				return;

			var method = typeof(T).GetMethod(methodName);
			
			foreach(var script in scripts){
				if(scripts != null)
					method.Invoke(script, paratmeters);
			}

		}

		/// <summary>
		/// Sets time scale back to 1 when the manager is destroyed, so the game is not left paused.
		/// </summary>
		protected virtual void OnDestroy(){
			Time.timeScale = 1;
		}

		#endregion
		#region classes
		[System.Serializable]
		public class Menu{
			public string name;
			public GameObject menu;
			public float timeScale = 0f;
			public ObjectEffect[] menuActive;
			public ObjectEffect[] menuInActive;
		}
		private class MessageWindowsInfo{
			public int index;
			public MessageMenu messageMenu;
		}
		[System.Serializable]
		public class ObjectEffect{
			public GameObject gameObject;
			public bool enable = false;
		}

		#endregion
	}

}

public interface IMenuActive{
	void MenuActive();
}
public interface IMenuInActive{
	void MenuInActive();
}
