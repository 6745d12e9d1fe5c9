/*
 * Draws a scrolling minimap on a 300×300 area that follows the local player, whose marker is kept
 * apart from the pooled sprites used for other characters. ShowMap sets the label, background and
 * scale, which defaults to 3. AddCharacter routes the local player to player and playerObj and
 * everyone else into list and dict. ResetPos, run every 0.4 seconds from OnStart, moves the player
 * marker, shifts the background and places the others relative to it; nothing moves until a local
 * player has been added.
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
	public class MiniMapFlowPlayer : GameBehaviour
	{
		private const float W = 300f;

		private const float H = 300f;

		private const float SW = 158f;

		private const float SH = 158f;

		public UISprite bg;

		public UILabel labName;

		public Transform box;

		private UISprite obj;

		private Character player;

		private UISprite playerObj;

		private float _scaleX = 3f;

		private float _scaleY = 3f;

		private string _mapName = string.Empty;

		private string _bgName = string.Empty;

		private List<Character> list = new List<Character>();

		private List<UISprite> uiList = new List<UISprite>();

		private Dictionary<int, UISprite> dict = new Dictionary<int, UISprite>();

		private Vector3 pos = Vector3.zero;

		private Vector3 bgPos = Vector3.zero;

		private Vector3 playerPos = Vector3.zero;

		public void ShowMap(string mapName, string bgName)
		{
			ShowMap(mapName, bgName, 3f);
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
			_scaleX = W / mapW;
			_scaleY = H / mapH;
			ResetMap();
		}

		public void AddCharacter(Character charter)
		{
			// Each local-player call instantiates a new marker and replaces player and playerObj;
			// that marker never enters the pool.
			if (charter.CharacterType == CharacterType.MY_PLAYER)
			{
				player = charter;
				playerObj = ResourcesManager.Instance.InstantiateHUDObject("miniMapItem").GetComponent<UISprite>();
				playerObj.spriteName = "105_minMapItem_green";
				playerObj.transform.localPosition = pos;
				playerObj.transform.localScale = Vector3.one;
				playerObj.transform.parent = box;
			}
			else if (!dict.ContainsKey(charter.Id))
			{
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
			if (!(player == null))
			{
				pos = player.transform.position;
				pos.x *= _scaleX;
				pos.y = pos.z * _scaleY;
				pos.z = 0f;
				playerPos = pos;
				// While the scaled position on an axis is between 79 and 221, the marker is held
				// at 79 on that axis; outside that band it moves with its true scaled value.
				if (pos.x >= 79f && pos.x <= 221f)
				{
					pos.x = 79f;
				}
				if (pos.y >= 79f && pos.y <= 221f)
				{
					pos.y = 79f;
				}
				playerObj.transform.localPosition = pos;
				playerObj.transform.localScale = Vector3.one;
				// Background offset per axis: 0 while the scaled position is at most 79, otherwise
				// half of it. For example, world x 50 at scale 3 gives 150, so the marker sits at
				// 79 and the background at 75.
				if (playerPos.x <= 79f)
				{
					pos.x = 0f;
				}
				else
				{
					pos.x = 0.5f * playerPos.x;
				}
				if (playerPos.y <= 79f)
				{
					pos.y = 0f;
				}
				else
				{
					pos.y = 0.5f * playerPos.y;
				}
				bgPos = pos;
				bg.transform.localPosition = pos;
				foreach (Character item in list)
				{
					if (dict.ContainsKey(item.Id))
					{
						obj = dict[item.Id];
						pos = item.transform.position;
						// Other characters are drawn at their scaled position plus the background
						// offset, so they move with the background; all of them get the blue
						// sprite.
						pos.x = pos.x * _scaleX + bgPos.x;
						pos.y = pos.z * _scaleY + bgPos.y;
						pos.z = 0f;
						obj.spriteName = "105_minMapItem_blue";
						obj.transform.localPosition = pos;
						obj.transform.localScale = Vector3.one;
						obj.transform.parent = box;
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
