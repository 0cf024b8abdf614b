/*
 * Keeps an ordered list of values beside a case-insensitive key dictionary, so items can be
 * reached by position or by key, with positions starting at 1 while OneBased is set. listData and
 * listKeys run in parallel: slot i of listKeys holds the key, or null, of slot i of listData, and
 * slot 0 of both holds a placeholder. Adds, removes and indexed sets update the list pair and
 * keyData together, and key lookups find the position through listKeys. The pair enumerator,
 * Values, Keys and CopyTo read keyData alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MigrationSupport
{
    [Serializable()]
    public class Collection<T>
        : IDictionary<string, T>, ICollection<KeyValuePair<string, T>>, IEnumerable<KeyValuePair<string, T>>, IEnumerable, IDictCollection
    {
        /// <summary>
        /// When true, index 1 is the first item: the constructor and Clear seed slot 0, Count
        /// subtracts one, and both value enumerators skip it.
        /// </summary>
        private bool OneBased = true;

        private Dictionary<string, T> keyData = new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);   // VB6 keys ignore case
        private List<T> listData = new List<T>();
        private List<string> listKeys = new List<string>();   // the key of each item of listData


        public Dictionary<string, T>.KeyCollection Keys
        {
            get
            {
                return keyData.Keys;
            }
        }
          
        public Collection() 
        {
            if(OneBased) listData.Add(default(T));
            if(OneBased) listKeys.Add(null);
        }

        /// <summary>
        /// A string is always treated as a key, so "2" looks up the key "2" and not position 2; any
        /// other type goes through index conversion. A missing key yields -1.
        /// </summary>
        int GetIndex(object Key_Or_Index) 
        {
            if(Key_Or_Index is string)
                return GetFromKey(Key_Or_Index);
            else
                return GetFromIndex(Key_Or_Index);
        }

        int GetFromKey(object key) 
        {
            string keyStr = "";

            if(key is string) 
            {
                keyStr = key.ToString();
                if (keyData.ContainsKey(keyStr))
                {
                    // keyData only confirms the key exists; the position comes from the last
                    // listKeys entry that matches ignoring case. Example: listKeys [null, "a",
                    // "B"] and key "b" give 2.
                    return listKeys.FindLastIndex(k => keyData.Comparer.Equals(k, keyStr));
                }
            }

            return -1;
        }

        /// <summary>
        /// Boxed ints are returned as they are, with no bounds check, so an out-of-range position
        /// fails later in the list indexer. A null argument throws NullReferenceException at
        /// GetType.
        /// </summary>
        int GetFromIndex(object Index) 
        {
            if(Index is int) return Convert.ToInt32(Index);

            //search for int at index
            var cvt = new System.ComponentModel.Int32Converter();

            // If the converter reports that the argument's type can be converted to an int, the
            // value is converted directly, and an unparsable value throws from ConvertFrom.
            if (cvt.CanConvertFrom(Index.GetType()))
            {
                return (int)cvt.ConvertFrom(Index);
            }
            else
            {
                // Only non-string arguments get here; a char other than '\0' and a char[] fall
                // through to -1, while values such as a long or a double go on to Convert.ToInt32.
                if (!(Index as string != null))
                {
                    if (!(Index is char) || (char)Index == default(char))    // numbers of any type convert to an index
                    {
                        if (!(Index is char[]))
                        {
                            // This first conversion only tests the value: ordinary failures, such
                            // as a non-convertible object or a long too large for int, become
                            // ArgumentException, while the three fatal exceptions are rethrown
                            // unchanged.
                            try
                            {
                                Convert.ToInt32(Index);
                            }
                            catch (Exception ex) when (ex is StackOverflowException || ex is OutOfMemoryException || ex is System.Threading.ThreadAbortException)
                            {
                                throw;
                            }
                            catch
                            {
                                throw new ArgumentException("Argument_InvalidValue1");
                            }

                            // Example: a double 2.6 becomes position 3, since Convert rounds to
                            // the nearest integer.
                            return Convert.ToInt32(Index);
                        }
                    }
                }

                return -1;
            }
        }

        /// <summary>
        /// Re-seeds the placeholder so positions still start at 1 after clearing; without it the
        /// next Add would land at position 0.
        /// </summary>
        public void Clear()
        {
            keyData.Clear();
            listData.Clear();
            listKeys.Clear();
            if(OneBased) listData.Add(default(T));
            if(OneBased) listKeys.Add(null);
        }
          
        /// <summary>
        /// Yields values only, in list order. One MoveNext leaves the enumerator on the
        /// placeholder, so the caller's first MoveNext reaches item 1.
        /// </summary>
        public List<T>.Enumerator GetEnumerator() //Function for iterating through collection values
        {
            List<T>.Enumerator enumer = listData.GetEnumerator();
            if(OneBased) enumer.MoveNext(); //move over base 1 element
            return enumer;
        }

        public bool ContainsKey(string key) 
        {
            return keyData.ContainsKey(key);
        }

        /// <summary>
        /// A non-empty key is stored or overwritten in keyData, but the value always gets a new
        /// list slot too, so adding an existing key again leaves two slots carrying that key. A
        /// null or empty key gives an unkeyed slot.
        /// </summary>
        public void Add(T value, string key = null, object beforeIndex = null, object afterIndex = null) 
        {
            //insert at specified place

            if(!string.IsNullOrEmpty(key)) 
            {
                if(!keyData.ContainsKey(key)) 
                {
                    keyData.Add(key, value);
                }
                keyData[key] = value;
            }

            if (beforeIndex == null && afterIndex == null)
            {
                listData.Add(value);
                listKeys.Add(key);
            }
            else {
                var theIndex = -1;
                if (beforeIndex != null) theIndex = GetIndex(beforeIndex);
                // afterIndex wins when both are given. Example: after position 2 gives 3, so the
                // new value lands ahead of the old item 3.
                if (afterIndex != null) theIndex = GetIndex(afterIndex) + 1;

                // An unmatched beforeIndex leaves -1, which turns the insert into an append.
                if (theIndex == -1)
                    theIndex = listData.Count;
                listData.Insert(theIndex, value);
                listKeys.Insert(theIndex, key);
            }
        }

        /// <summary>
        /// Raw list position, counting the placeholder slot, so 0 returns the placeholder.
        /// </summary>
        public T this[int index] //only int indexes are valid for listData
        {
            get
            {
                return listData[index];
            }
            set
            {
                listData[index] = value;
                if (!string.IsNullOrEmpty(listKeys[index])) keyData[listKeys[index]] = value;    // reads by key see it too
            }
        }
          
        /// <summary>
        /// Picks key or position through GetIndex; a missing key becomes IndexOutOfRangeException,
        /// while a position beyond the list fails in the list indexer instead.
        /// </summary>
        public T this[object Index_Or_Key]
        {
            get
            {
                int theIndex = GetIndex(Index_Or_Key);
                if (theIndex == -1) throw new IndexOutOfRangeException("Index of array was out of range, or key not found");
                return listData[theIndex];
            }

            set
            {
                int theIndex = GetIndex(Index_Or_Key);
                if (theIndex == -1) throw new IndexOutOfRangeException("Index of array was out of range, or key not found");
                // Writing through the int indexer keeps keyData in step when the slot has a key.
                this[theIndex] = value;
            }
        }

        private T this[string key]
        {
            get
            {
                return keyData[key];
            }
            set
            {
                keyData[key] = value;
            }
        }

        public bool Contains(string key) 
        {
            return keyData.ContainsKey(key);
        }
          
        /// <summary>
        /// The position is raw, like the int indexer; the slot's key leaves keyData, then both
        /// lists shrink, so every later item moves down one place.
        /// </summary>
        public void Remove(int index) 
        {
            if (!string.IsNullOrEmpty(listKeys[index])) keyData.Remove(listKeys[index]);
            listData.RemoveAt(index);
            listKeys.RemoveAt(index);
        }
          
        /// <summary>
        /// A missing key is ignored.
        /// </summary>
        public void Remove(string key) 
        {
            if(keyData.ContainsKey(key)) 
            {
                Remove(GetFromKey(key));
            }
        }

        public int Count //Number of elements
        {
            get
            {
                if (OneBased) return listData.Count - 1;
                return listData.Count;
            }
        }

        void IDictionary<string, T>.Add(string key, T value)
        {
            Add(value, key);
        }

        bool IDictionary<string, T>.TryGetValue(string key, out T value)
        {
            if (ContainsKey(key))
            {
                value = keyData[key];
                return true;
            }
            else
            {
                value = default(T);
                return false;
            }
        }
        ICollection<T> IDictionary<string, T>.Values
        {
            get
            {
                return keyData.Values;
            }
        }
        T IDictionary<string, T>.this[string key]
        {
            get
            {
                return keyData[key];
            }
            set
            {
                if (!keyData.ContainsKey(key)) Add(value, key);    // a new key joins the list too
                // The position is found by key so that the int indexer updates both the list slot
                // and keyData.
                this[GetFromKey(key)] = value;
            }
        }

        bool ICollection<KeyValuePair<string, T>>.IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Enumerates keyData pairs, so unkeyed items are left out and the order follows the
        /// dictionary, not the list.
        /// </summary>
        IEnumerator<KeyValuePair<string, T>> IEnumerable<KeyValuePair<string, T>>.GetEnumerator()
        {
            return (IEnumerator<KeyValuePair<string, T>>)keyData.GetEnumerator();
        }

        public bool TryGetValue(string key, out object value)
        {
            if (ContainsKey(key))
            {
                value = keyData[key];
                return true;
            }
            else
            {
                value = default(T);
                return false;
            }
        }
        /// <summary>
        /// Yields values in list order with the placeholder skipped, unlike the pair enumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return listData.Skip(OneBased ? 1 : 0).GetEnumerator();
        }

        ICollection<string> IDictionary<string, T>.Keys
        {
            get
            {
                return keyData.Keys;
            }
        }
          
        bool IDictionary<string, T>.Remove(string key) 
        {
            if (!keyData.ContainsKey(key)) return false;
            Remove(key);    // from the list as well
            return true;
        }
          
        /// <summary>
        /// Unlike Add(value, key), this uses Dictionary.Add, so a key already present in any case
        /// throws ArgumentException before anything reaches the list, and a null key throws
        /// ArgumentNullException.
        /// </summary>
        public void Add(KeyValuePair<string, T> item) 
        {
            keyData.Add(item.Key, item.Value);
            listData.Add(item.Value);
            listKeys.Add(item.Key);
        }
          
        public bool Contains(KeyValuePair<string, T> item) 
        {
            return ((ICollection<KeyValuePair<string, T>>)keyData).Contains(item);
        }
          
        public void CopyTo(KeyValuePair<string, T>[] array, int arrayIndex) 
        {
            ((ICollection<KeyValuePair<string, T>>)keyData).CopyTo(array, arrayIndex);
        }

          
        /// <summary>
        /// Removes only when both key and value match keyData, then removes by key from both
        /// stores.
        /// </summary>
        public bool Remove(KeyValuePair<string, T> item) 
        {
            return Contains(item) && ((IDictionary<string, T>)this).Remove(item.Key);
        }

        /// <summary>
        /// The setter goes through the dictionary indexer, so a new key also gets a list slot; a
        /// value that is not a T throws InvalidCastException.
        /// </summary>
        object IDictCollection.this[string key] //string indexer
        {
            get
            {
                return (object)keyData[key];
            }
            set
            {
                ((IDictionary<string, T>)this)[key] = (T)value;
            }
        }
    }
}
