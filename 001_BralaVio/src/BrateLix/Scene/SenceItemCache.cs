/*
 * SenceItemCache is a two-level cache of SenceObject entries: the outer dictionary is keyed by
 * ObjectGuid.Type, and each inner CacheL2 is keyed by guid.Id. Remove, contains and lookup calls
 * go through GetLevel2Cache, which creates an empty inner cache for a type seen for the first
 * time. Unload calls Destroy on every stored object, type by type, then empties both levels.
 */
namespace BrateLix.Scene
{
    using System;
    using System.Collections.Generic;
    using BrateLix.Scene.Characters;
    using BrateLix.Scene.Common;

    public class SenceItemCache
    {
        /// <summary>
        /// One inner cache per ObjectGuid.Type value, created on demand.
        /// </summary>
        private readonly Dictionary<int, CacheL2> caches;

        private class CacheL2
        {
            private readonly Dictionary<int, SenceObject> items;

            public CacheL2()
            {
                this.items = new Dictionary<int, SenceObject>();
            }

            public bool AddItem(SenceObject senceObject)
            {
                return true;
            }

            public bool RemoveItem(int itemId)
            {
                return this.items.Remove(itemId);
            }

            public bool ContainsItem(int itemId)
            {
                return this.items.ContainsKey(itemId);
            }

            public bool TryGetItem(int itemId, out SenceObject senceObject)
            {
                return this.items.TryGetValue(itemId, out senceObject);
            }

            public void Unload()
            {
                // Each item's Destroy is collected into one multicast delegate and invoked after
                // the loop, so no Destroy runs while the dictionary is being enumerated.
                DelegateEvent onDestroyItems = null;
                foreach (KeyValuePair<int, SenceObject> kvp in this.items)
                {
                    onDestroyItems += kvp.Value.Destroy;
                }
                // The calls run in the order they were added. If one throws, the later ones do not
                // run and the items are not cleared.
                if (onDestroyItems != null)
                { onDestroyItems(); }
                this.items.Clear();
            }
        }

        public SenceItemCache()
        {
            this.caches = new Dictionary<int, CacheL2>();
        }

        public bool AddItem(SenceObject senceObject)
        {
            return false;
        }

        public bool RemoveItem(ObjectGuid guid)
        {
            // An unseen type gets a new empty inner cache and returns false. ContainsItem and
            // TryGetItem below behave the same way.
            CacheL2 l = this.GetLevel2Cache(guid.Type);
            return l.RemoveItem(guid.Id);
        }

        public bool ContainsItem(ObjectGuid guid)
        {
            CacheL2 l = this.GetLevel2Cache(guid.Type);
            return l.ContainsItem(guid.Id);
        }

        public bool TryGetItem(ObjectGuid guid, out SenceObject senceObject)
        {
            CacheL2 l = this.GetLevel2Cache(guid.Type);
            return l.TryGetItem(guid.Id, out senceObject);
        }

        /// <summary>
        /// The outer dictionary is cleared as well, so the next lookup recreates the inner cache
        /// for each type.
        /// </summary>
        public void Unload()
        {
            foreach (KeyValuePair<int, CacheL2> kvp in this.caches)
            {
                kvp.Value.Unload();
            }
            this.caches.Clear();
        }

        /// <summary>
        /// Never returns null: it returns the existing inner cache or stores and returns a new
        /// empty one.
        /// </summary>
        private CacheL2 GetLevel2Cache(int itemType)
        {
            CacheL2 l;
            if (this.caches.TryGetValue(itemType, out l))
            {
                return l;
            }
            if (!this.caches.TryGetValue(itemType, out l))
            {
                l = new CacheL2();
                this.caches.Add(itemType, l);
            }
            return l;
        }
    }
}
