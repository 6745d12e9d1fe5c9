/*
 * Loads assets by path through ResourceManager.Instance.GetObject and builds on it with fixed
 * folder prefixes for each kind of asset. It also instantiates prefabs at a position, caches
 * textures, and destroys or parents game objects. Initialize must run before ClearPrefab, which
 * empties prefabDic along with the texture cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Core;

namespace BrateLix.Resources
{
    public class ResourcesManager
    {
        /// <summary>
        /// Created eagerly; reached through Instance.
        /// </summary>
        private static readonly ResourcesManager instance = new ResourcesManager();

        public static String HUD_Prefab_Path = "Prefab/HUD";
        public static String Player_Prefab_Path = "Prefab/Role";//人物的prefab放到这
        public static String NPC_Prefab_Path = "Prefab/NPC";//人物的prefab放到这
        public static String Monster_Prefab_Path = "Prefab/Monster";//人物的prefab放到这
        public static String Robot_Prefab_Path = "Prefab/Robot";
        /// <summary>
        /// Texture folders such as this one are relative to Texture_Path, because LoadTexture
        /// prefixes every name with it.
        /// </summary>
        public static String Goods_Texture_Path = "Goods"; //物品
        public static String Avatar_Texture_Path = "Avatar";
        public static String Skill_Texture_Path = "skill";
        public static String Summon_Prefab_Path = "Prefab/Summon";//召唤物
        public static String Weapon_Prefab_Path = "Prefab/Weapon";//武器
        public static String Skill_Prefab_Effect = "Prefab/Effect";//技能特效
        /// <summary>
        /// Ends with a slash, unlike the other prefab folders, because LoadDamage appends the name
        /// directly.
        /// </summary>
        public static String Skill_Prefab_Damage = "Prefab/Damage/";//伤害音节
        public static String Drop_Prefab_Path = "Prefab/Drop";//掉落物
        public static String Animation_Prefab_Path = "Animations";
        public static String PhysicMaterial_Prefab_Path = "Prefab/PhysicMaterial";
        public static String AudioClip_Path = "Sounds/";//音效
        public static String Texture_Path = "Texture/";

        /// <summary>
        /// Texture cache keyed by full path under Texture/. A missing texture is stored as null and
        /// reused until ClearPrefab.
        /// </summary>
        Dictionary<string, Texture> dict = new Dictionary<string, Texture>();


        public static ResourcesManager Instance
        {
            get
            {
                return instance;
            }
        }


        Dictionary<String, GameObject> prefabDic;

        public void Initialize()
        {
            prefabDic = new Dictionary<string, GameObject>();
        }

        /// <summary>
        /// 读取资源asset文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public GameObject LoadGameObject(string path)
        {
            return ResLoad(path) as GameObject;
        }

        public PhysicMaterial LoadPhysicMaterial(string name)
        {
            return ResLoad(PhysicMaterial_Prefab_Path + "/" + name) as PhysicMaterial;
        }

        public RuntimeAnimatorController InstantiateAnimatorController(string name)
        {
            // Explicit cast: a wrong asset type throws InvalidCastException, while a missing asset
            // yields null.
            return (RuntimeAnimatorController)ResLoad(Animation_Prefab_Path + "/" + name);
        }

        public GameObject InstantiateHUDObject(string name)
        {
            return InstantiateGameObject(HUD_Prefab_Path + "/" + name, Vector3.zero, Vector3.zero, Vector3.one);
        }

        public GameObject InstantiatePlayerObject(string name, Vector3 position)
        {
            return InstantiateGameObject(Player_Prefab_Path + "/" + name, position, Vector3.zero, Vector3.one);
        }

        public GameObject InstantiateDrop(string name, Vector3 position)
        {
            return InstantiateGameObject(Drop_Prefab_Path + "/" + name, position, Vector3.zero, Vector3.one);
        }

        public GameObject InstantiateWeapon(string name, Vector3 position)
        {
            return InstantiateGameObject(Weapon_Prefab_Path + "/" + name, position, Vector3.zero, Vector3.one);
        }

        public GameObject InstantiateSummon(string name, Vector3 position)
        {
            return InstantiateGameObject(Summon_Prefab_Path + "/" + name, position, Vector3.zero, Vector3.one);
        }

        public GameObject InstantiateEffect(string name, Vector3 position)
        {
            return InstantiateGameObject(Skill_Prefab_Effect + "/" + name, position, Vector3.zero, Vector3.one);
        }

        public GameObject InstantiateGameObject(string path)
        {
            return InstantiateGameObject(path, Vector3.zero, Vector3.zero, Vector3.one);
        }

        /// <summary>
        /// Rotation is given as Euler angles in degrees, and scale is written to localScale after
        /// instantiation. A missing prefab is logged and null is returned.
        /// </summary>
        public GameObject InstantiateGameObject(string path, Vector3 position, Vector3 rotation, Vector3 scale)
        {

            GameObject prefab = LoadPrefab(path);
            if (prefab != null)
            {

                GameObject go = GameObject.Instantiate(prefab, position, Quaternion.Euler(rotation)) as GameObject;

                go.transform.localScale = scale;

                return go;
            }
            else
            {
                UnityEngine.Debug.Log("Resources Miss:" + path);
            }
            return null;
        }

        public GameObject LoadDamage(string name)
        {
            // Unlike InstantiateGameObject, this does not check the prefab, so the name must exist
            // under Prefab/Damage/.
            return GameObject.Instantiate(LoadPrefab(Skill_Prefab_Damage + name)) as GameObject;
        }

        /// <summary>
        /// 加载预制
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public GameObject LoadPrefab(string path)
        {

            return ResLoad(path) as GameObject;
        }


        public void DestoryGameObject(GameObject go)
        {
            // UnityEngine.Object.Destroy runs in every case; when MainManager exists, the
            // NGUITools.Destroy coroutine is started first as well.
            if (MainManager.Instance != null)
                MainManager.Instance.StartCoroutine(Destory(go));

            UnityEngine.Object.Destroy(go);

        }

        /// <summary>
        /// 一定要一帧之后调用，不然会出错
        /// </summary>
        /// <param name="go"></param>
        /// <returns></returns>
        public System.Collections.IEnumerator Destory(GameObject go)
        {
            NGUITools.Destroy(go);
            yield return 1;
        }


        /// <summary>
        /// 添加child，并设置好transform
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="go"></param>
        /// <returns></returns>
        public static GameObject AddChild(GameObject parent, GameObject go)
        {
            // With a null parent or a null object nothing changes, and go is returned as given.
            if (go != null && parent != null)
            {
                Transform t = go.transform;
                t.parent = parent.transform;
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
                // Only the object itself takes the parent's layer; its own children keep theirs.
                go.layer = parent.layer;
            }
            return go;
        }




        public void UnInitialize() { }


        UnityEngine.Object ResLoad(string path)
        {
            return ResourceManager.Instance.GetObject(path);
        }

        public Texture LoadMonsterSkin(string name)
        {
            return LoadTexture("Monster/" + name);
        }

        public Texture LoadTexture(string name)
        {


            name = Texture_Path + name;
            // Example: LoadTexture("Avatar/hero") looks up "Texture/Avatar/hero", loads it once,
            // then answers from dict.
            if (dict.ContainsKey(name))
            {
                return dict[name];
            }
            else
            {
                Texture tex = ResLoad(name) as Texture;
                dict[name] = tex;
                return tex;
            }

          
            
                
        }

        public Texture2D LoadIcon(int iconId)
        {
            // The id is zero-padded to four digits: 7 loads Items/item0007 and 12345 loads
            // Items/item12345.
            return (Texture2D)ResLoad("Items/item" + iconId.ToString("D4"));
        }

        public Texture LoadGoodsIcon(string name)
        {
            // A missing goods icon falls back to the texture at Texture/Goods/null, which may
            // itself be null.
            Texture texture = LoadTexture(Goods_Texture_Path + "/" + name);
            if (texture == null)
            {
                texture = LoadTexture(Goods_Texture_Path + "/" + "null");
            }
            return texture;
        }

        public Texture LoadCashShopIcon(string name)
        {
            // Shop icons live under Texture/Shop/ but fall back to the goods placeholder.
            Texture texture = LoadTexture("Shop/" + name);
            if (texture == null)
            {
                texture = LoadTexture(Goods_Texture_Path + "/" + "null");
            }
            return texture;
        }

        public Texture LoadPlayerAvatar(string name)
        {
            return LoadTexture(Avatar_Texture_Path + "/" + name);
        }

        public Texture LoadSkillIcon(string name)
        {
            return LoadTexture(Skill_Texture_Path + "/" + name);
        }

        public Shader LoadShader(string name)
        {
            return ResLoad("Shader/" + name) as Shader;
        }

        public void ClearPrefab()
        {
            // Throws if Initialize has not run, since prefabDic is only created there.
            prefabDic.Clear();
            dict.Clear();
        }


    }

}
