/*
 * Holds named status items and raises StatusChanged when an item is added, removed, or has its
 * text or value changed. Items are kept twice: a dictionary for lookup by name and a list for add
 * order. Drawing is handed to the IStatusViewPaint given at construction. Update passes that
 * painter the graphics context along with this collection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Talmerel.MainFrame
{
    /// <summary>
    /// Draw receives the whole collection so a painter can read the items, for example through
    /// GetItems.
    /// </summary>
    public interface IStatusViewPaint
    {
        void Draw(Graphics g, int x, int y, int width,int height, Font font,StatusCollection status);
        void SetColor(Color foreColor, Color backColor);

    }

    public class StatusCollection
    {
        public class StatusItem
        {
            /// <summary>
            /// Raised with null EventArgs, and only when ItemText or ItemValue actually changes;
            /// assigning the current value raises nothing.
            /// </summary>
            public event EventHandler StatusItemChanged;
            string _name;
            string _itemtext;
            string _itemvalue;
            public StatusItem(string name)
            {
                _name = name;
            }

            public string Name
            {
                get
                {
                    return _name;
                }
            }

            
            public string ItemText
            {
                get
                {
                    return _itemtext;
                }
                set
                {
                    if (_itemtext != value)
                    {
                        _itemtext = value;
                        if (Common.Utility.IsNotNull(StatusItemChanged)) StatusItemChanged(this, null);
                    }
                }
            }

            public string ItemValue
            {
                get
                {
                    return _itemvalue;
                }
                set
                {
                    if (_itemvalue != value)
                    {
                        _itemvalue = value;
                        if (Common.Utility.IsNotNull(StatusItemChanged)) StatusItemChanged(this, null);
                    }
                }
            }
        }

        IStatusViewPaint _statusPaint;

        Dictionary<string, StatusItem> _items = new Dictionary<string, StatusItem>();

        /// <summary>
        /// Keeps items in the order they were added, which GetItems returns; it is added to and
        /// removed from together with _items.
        /// </summary>
        List<StatusItem> _itemList = new List<StatusItem>();


        public event EventHandler StatusChanged;

        public StatusCollection(IStatusViewPaint paint)
        {
            _statusPaint = paint;
        }

        /// <summary>
        /// A name that is not present is ignored and raises no event.
        /// </summary>
        public void RemoveItem(string itemName)
        {
            if (_items.ContainsKey(itemName))
            {
                _itemList.Remove(_items[itemName]);
                _items.Remove(itemName);
                EventHandler handler = StatusChanged;
                if (handler != null) handler(this, new EventArgs());
            }
        }
        /// <summary>
        /// An item whose name is already present is ignored: it is neither stored nor subscribed
        /// to. StatusChanged is raised before the item's own change event is hooked up.
        /// </summary>
        public void AddItem(StatusItem item)
        {
            if (!_items.ContainsKey(item.Name))
            {
                _items.Add(item.Name, item);
                _itemList.Add(item);
                EventHandler handler = StatusChanged;
                if (handler != null) handler(this, new EventArgs());
                item.StatusItemChanged += new EventHandler(item_StatusItemChanged);
            }
        }

        /// <summary>
        /// Forwards an item change as a change of the whole collection, with this collection as the
        /// sender.
        /// </summary>
        void item_StatusItemChanged(object sender, EventArgs e)
        {
            EventHandler handler = StatusChanged;
            if (handler != null) handler(this, new EventArgs());
        }

        public StatusItem[] GetItems()
        {
            // Returns a new array, so changing it does not change the internal list.
            return _itemList.ToArray();
        }



        public void SetStatusText(string value)
        {
            // Does nothing when the painter is any other IStatusViewPaint implementation.
            RVStatusViewPaint r = _statusPaint as RVStatusViewPaint;
            if (Common.Utility.IsNotNull(r))
            {
                r.SetStatusText(value);
            }
        }

        public void Update(Graphics g,int x,int y,int width,int height,Font font)
        {
            _statusPaint.Draw(g, x, y, width, height,font, this);
        }

        public StatusItem this[string itemName]
        {
            get
            {
                // An unknown name returns null instead of throwing.
                if (_items.ContainsKey(itemName))
                {
                    return _items[itemName];
                }
                else
                {
                    return null;
                }
            }
        }

        public int Count
        {
            get
            {
                // Equals the list length, since both collections are updated together.
                return _items.Count;
            }
        }


    }
}
