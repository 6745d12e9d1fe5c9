using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace BrateLix.Local.DB
{
    /// <summary>
    /// One table of the local database (name.txt under the data path), in the style of a PHP
    /// model: M("goods").where(cond).find() gives the first matching row, .select() all of them.
    /// A table that has no file yet is empty (IsNull, Count 0) and becomes an array on the first
    /// add or an object on the first field set.
    /// </summary>
    public class MData : JsonData
    {
        //表名，save 写入的文件名
        public string name;

        private JsonData _condition;

        /// <summary>
        /// True while the table holds no row and no field.
        /// </summary>
        public bool IsNull
        {
            get { return Count == 0; }
        }

        /// <summary>
        /// 0 for a table that is still empty, where JsonData's own Count would throw.
        /// </summary>
        public new int Count
        {
            get
            {
                if (IsArray || IsObject)
                {
                    return base.Count;
                }
                return 0;
            }
        }

        //插入一行
        public void add(JsonData data)
        {
            add(data, false);
        }

        /// <summary>
        /// With replace, a row whose id equals data's id is replaced instead of adding a second one.
        /// </summary>
        public void add(JsonData data, bool replace)
        {
            if (replace)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i]["id"].ToString() == data["id"].ToString())
                    {
                        this[i] = data;
                        return;
                    }
                }
            }
            Add(data);
        }

        public void RemoveAt(int index)
        {
            ((IList)this).RemoveAt(index);
        }

        /// <summary>
        /// Sets the condition for the next find or select. A field set to null in it is not
        /// compared; values are compared as text, so 4 and "4" match.
        /// </summary>
        public MData where(JsonData condition)
        {
            _condition = condition;
            return this;
        }

        /// <summary>
        /// The first row matching the condition, or null. The row is the table's own, so changes
        /// to it are written by the next save.
        /// </summary>
        public JsonData find()
        {
            MData rows = select();
            if (rows.Count > 0)
            {
                return rows[0];
            }
            return null;
        }

        /// <summary>
        /// The table's rows matching the condition, as an array (empty when none matches).
        /// </summary>
        public MData select()
        {
            MData rows = new MData();
            rows.SetJsonType(JsonType.Array);
            if (IsArray)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (IsMatch(this[i]))
                    {
                        rows.Add(this[i]);
                    }
                }
            }
            _condition = null;
            return rows;
        }

        /// <summary>
        /// Sorts the rows by the field, in rising order; numbers compare as numbers.
        /// </summary>
        public MData order(string field)
        {
            List<JsonData> rows = new List<JsonData>();
            for (int i = 0; i < Count; i++)
            {
                rows.Add(this[i]);
            }
            rows.Sort(delegate(JsonData a, JsonData b)
            {
                double x;
                double y;
                if (double.TryParse(a[field].ToString(), out x) && double.TryParse(b[field].ToString(), out y))
                {
                    return x.CompareTo(y);
                }
                return string.CompareOrdinal(a[field].ToString(), b[field].ToString());
            });
            for (int i = 0; i < rows.Count; i++)
            {
                this[i] = rows[i];
            }
            return this;
        }

        /// <summary>
        /// An empty table prints as an empty string, so empty() sees no data in it.
        /// </summary>
        public override string ToString()
        {
            if (IsNull)
            {
                return string.Empty;
            }
            return base.ToString();
        }

        /// <summary>
        /// The table as it is now: JsonData keeps the text of its first ToJson, and a change to a
        /// row does not clear it, so a table saved twice in one command would write the first text
        /// again.
        /// </summary>
        public new string ToJson()
        {
            JsonWriter writer = new JsonWriter();
            ToJson(writer);
            return writer.ToString();
        }

        //写入文件
        public void save()
        {
            BaseModle.SaveData(this, name);
        }

        private bool IsMatch(JsonData row)
        {
            if (_condition == null)
            {
                return true;
            }
            foreach (string key in _condition.Keys)
            {
                JsonData value = _condition[key];
                if (value == null)
                {
                    continue;
                }
                if (!row.ContainsKey(key) || row[key] == null || row[key].ToString() != value.ToString())
                {
                    return false;
                }
            }
            return true;
        }
    }
}
