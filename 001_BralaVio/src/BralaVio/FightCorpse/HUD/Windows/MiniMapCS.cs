/*
 * Draws a fixed 158×158 minimap on which each tracked character is a pooled sprite placed from its
 * world x and z. ShowMap sets the label, background and world-to-map scale. AddCharacter and
 * RemoveCharacter keep list and dict in step, keeping released sprites in uiList for reuse, and a
 * timer started in OnStart refreshes positions every 0.4 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.Characters;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class MiniMapCS : GameBehaviour
	{
		private const float W = 158f;

		private const float H = 158f;

		public UISprite bg;

		public UILabel labName;

		public Transform box;

		private UISprite obj;

		private float _scaleX = 1f;

		private float _scaleY = 1f;

		private string _mapName = string.Empty;

		private string _bgName = string.Empty;

		private List<Character> list = new List<Character>();

		private List<UISprite> uiList = new List<UISprite>();

		private Dictionary<int, UISprite> dict = new Dictionary<int, UISprite>();

		private Vector3 pos = Vector3.zero;

		public void ShowMap(string mapName, string bgName)
		{
			ShowMap(mapName, bgName, 0.002f);
		}

		public void ShowMap(string mapName, string bgName, float scale)
		{
			_mapName = mapName;
			_bgName = bgName;
			_scaleY = (_scaleX = scale);
			ResetMap();
		}

		public void ShowMap(string mapName, string bgName, float mapW, float mapH)
		{
			_mapName = mapName;
			_bgName = bgName;
			// Fits the whole map into the view: a 316-unit-wide map gives a scale of 0.5.
			_scaleX = W / mapW;
			_scaleY = H / mapH;
			ResetMap();
		}

		public void AddCharacter(Character charter)
		{
			if (!dict.ContainsKey(charter.Id))
			{
				// A free pooled sprite is reused if there is one; otherwise a new one is
				// instantiated. Either way it is parented and placed on the next ResetPos.
				list.Add(charter);
				if (uiList.Count > 0)
				{
					obj = uiList[0];
					uiList.RemoveAt(0);
				}
				else
				{
					obj = ResourcesManager.Instance.InstantiateHUDObject("miniMapItem").GetComponent<UISprite>();
				}
				dict[charter.Id] = obj;
			}
		}

		public void RemoveCharacter(int id)
		{
			foreach (Character item in list)
			{
				if (item.Id == id)
				{
					// Breaking right after the removal is required, since continuing a foreach
					// over a List that has changed throws.
					list.Remove(item);
					obj = dict[id];
					uiList.Add(obj);
					dict.Remove(id);
					obj.transform.parent = null;
					break;
				}
			}
		}

		public override void OnStart()
		{
			InvokeRepeating("ResetPos", 0.2f, 0.4f);
		}

		public void ReFulsh()
		{
			ResetPos();
		}

		private void ResetPos()
		{
			foreach (Character item in list)
			{
				if (dict.ContainsKey(item.Id))
				{
					obj = dict[item.Id];
					pos = item.transform.position;
					// Both axes are mirrored from the far edge: at scale 0.5, world x 100 lands at
					// 158 - 50 = 108, and world z becomes map y.
					pos.x = W - pos.x * _scaleX;
					pos.y = H - pos.z * _scaleY;
					pos.z = 0f;
					obj.transform.localPosition = pos;
					obj.transform.localScale = Vector3.one;
					obj.transform.parent = box;
					// The own player is drawn green and other players blue; other character types
					// keep whatever sprite name they had.
					if (item.CharacterType == CharacterType.MY_PLAYER)
					{
						obj.spriteName = "105_minMapItem_green";
					}
					else if (item.CharacterType == CharacterType.OTHER_PLAYER)
					{
						obj.spriteName = "105_minMapItem_blue";
					}
				}
			}
		}

		private void ResetMap()
		{
			bg.spriteName = _bgName;
			labName.text = _mapName;
		}
	}
}
