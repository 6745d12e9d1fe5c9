/*
 * Singleton holding static map data loaded from three protobuf files: cities with their maps, role
 * career entries and instance award entries. InitData must run before any city lookup, since
 * _cityDict stays null until then, while the career and award dictionaries start out empty. Server
 * updates then change these objects in place: UpdateMapInfo copies open, pass and star state onto
 * maps and recomputes per-city totals, and UpdateFuBenAwardList copies award status.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.LocalData;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.VO.Player;

namespace BrateLix.Scene.Map
{
	public class MapManager
	{
		private static readonly MapManager _instance = new MapManager();

		private Dictionary<int, CityVO> _cityDict;

		/// <summary>
		/// Each call replaces all three dictionaries with freshly deserialized ones.
		/// </summary>
		public void InitData()
		{
			using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile("Map.txt"))
			{
				_cityDict = Serializer.Deserialize<Dictionary<int, CityVO>>(fs);
				fs.Close();
				fs.Dispose();
			}
			using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile("roleCareer.txt"))
			{
				careerDic = Serializer.Deserialize<Dictionary<int, CareerVO>>(fs);
				fs.Close();
				fs.Dispose();
			}

			using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile("fubenaward.txt"))
			{
				fuBenAwardDic = Serializer.Deserialize<Dictionary<string, FuBenAwardVO>>(fs);
				fs.Close();
				fs.Dispose();
			}
		}

		public static MapManager Instance
		{
			get { return _instance; }
		}

		public Dictionary<int, CityVO> CityDic
		{
			get { return _cityDict; }
		}

		public CityVO GetCityVOById(int id)
		{
			if (_cityDict.ContainsKey(id))
				return _cityDict[id];

			return null;
		}

		public MapVO GeMapVOById(int cityId, int mapId)
		{
			CityVO cityVO = GetCityVOById(cityId);
			if (cityVO != null)
			{
				return cityVO.GetMapVo(mapId);
			}

			return null;
		}

		private Dictionary<int, CareerVO> careerDic = new Dictionary<int, CareerVO>();
		/// <summary>
		/// Scans every award entry, and returns an empty list when none has this city id.
		/// </summary>
		public List<FuBenAwardVO> GetFuBenAwardList(int cityid)
		{
			List<FuBenAwardVO> vos = new List<FuBenAwardVO>();
			foreach (FuBenAwardVO vo in fuBenAwardDic.Values)
			{
				if (vo.cityid == cityid)
				{
					vos.Add(vo);
				}
			}
			return vos;
		}

		Dictionary<string, FuBenAwardVO> fuBenAwardDic = new Dictionary<string, FuBenAwardVO>();
		public FuBenAwardVO GetFuBenAwardVO(string key)
		{
			if (fuBenAwardDic.ContainsKey(key))
			{
				return fuBenAwardDic[key];
			}
			return null;
		}

        public CareerVO GetCareerInfo( int id)
		{
			if (careerDic.ContainsKey(id))
			{
				return careerDic[id];
			}
			return null;
		}

		public int EnergyTime()
		{
			// Reads the energy time from career entry 1.
			CareerVO vo = GetCareerInfo(1);
			return vo.energy_time;
		}
		public void UpdateMapInfo(List<OpenMapVO> list)
		{
			CityVO cityVO = null;
			MapVO mapVO = null;
			foreach (OpenMapVO vo in list)
			{
				// Cities missing from the loaded data are skipped; a listed city is marked opened
				// even when its map id is unknown, and this method never sets isOpened back to
				// false.
				if (_cityDict.ContainsKey(vo.city_id))
				{
					cityVO = _cityDict[vo.city_id];
					cityVO.isOpened = true;
					mapVO = cityVO.GetMapVo(vo.map_id);
					if (mapVO != null)
					{
						// status_1 above 0 opens the map and exactly 2 marks it passed, so 1 gives
						// opened but not passed.
						mapVO.isOpened = vo.status_1 > 0 ? true : false;
						mapVO.isPass = vo.status_1 == 2 ? true : false;
						mapVO.star_1 = vo.star_1;
						mapVO.star_2 = vo.star_2;
						mapVO.star_3 = vo.star_3;
						mapVO.isShow = vo.isShow;
                        mapVO.passLevel = vo.level;

                        mapVO.status_1 = vo.status_1;
                        mapVO.status_2 = vo.status_2;
                        mapVO.status_3 = vo.status_3;
					}
				}
			}

			int level = FUBEN_LEVEL.NORMAL;
			foreach (CityVO vo in _cityDict.Values)
			{
				level = FUBEN_LEVEL.NORMAL;
				int curLevel = FUBEN_LEVEL.NORMAL;
				// Star totals are reset for every city, so an unopened city reports 0 of 0; each
				// map of an opened city adds its three star fields to curStar and 9 to totalStar.
				vo.curStar = 0;
				vo.totalStar = 0;
				if (vo.isOpened)
				{
					foreach (MapVO mvo in vo.maps)
					{
						vo.curStar += mvo.star_1 + mvo.star_2 + mvo.star_3;
						vo.totalStar += 9;

						// passLevel ends as the highest difficulty with a status above 0 on any
						// map, and at least NORMAL; a map with status_2 and status_3 both 1 gives
						// DIFFICULT.
						curLevel = FUBEN_LEVEL.NORMAL;
						if (mvo.status_1 > 0)
						{
							curLevel = FUBEN_LEVEL.NORMAL;
						}

						if (mvo.status_2 > 0)
						{
							curLevel = FUBEN_LEVEL.MIDDLE;
						}

						if (mvo.status_3 > 0)
						{
							curLevel = FUBEN_LEVEL.DIFFICULT;
						}

						if (curLevel > level)
						{
							level = curLevel;
						}
					}

					vo.passLevel = level;

					// passStar is the lowest, across maps, of the first index (0, 1, 2) whose
					// status is below 2, starting from 3; maps with statuses (2,2,1) and (2,1,0)
					// give 2 and 1, so passStar is 1. A map with all three statuses at 2 leaves
					// curLevel at its previous value, and a city with no maps keeps 3.
					int curPassLevel = FUBEN_LEVEL.DIFFICULT;
					foreach (MapVO vo1 in vo.maps)
					{
						if (vo1.status_1 < 2)
                            curLevel = 0;
						else if (vo1.status_2 < 2)
                            curLevel = 1;
						else if (vo1.status_3 < 2)
                            curLevel = 2;
						if (curLevel < curPassLevel)
                            curPassLevel = curLevel;
					}
					vo.passStar = curPassLevel;
				}
			}
		}

		public void UpdateFuBenAwardList(List<FuBenAwardVO> list)
		{
			string key = string.Empty;
			foreach (FuBenAwardVO vo in list)
			{
				// The key joins city id and star with an underscore, so city 3 with star 2 gives
				// "3_2"; keys not already loaded are ignored, and only status is copied.
				key = vo.cityid.ToString() + "_" + vo.star;
				if (fuBenAwardDic.ContainsKey(key))
				{
					fuBenAwardDic[key].status = vo.status;
				}
			}
		}
	}
}
