// Stand-in for the RGPlugins pricing tool's catalogue types (RGPlugins.PricingTool.Item, ItemCollection).
using System.Collections;
using System.Collections.Generic;

namespace RGPlugins.PricingTool
{
    public class Item
    {
        public int ID;
        public string Name;
        public string Category;
        public int Order;
        public int Quantity;
        public float Price1;
        public float Price2;
        public string Discount;
        public bool IsOnDiscount;
        public bool IsHotSelling;
        public bool IsNewItem;
        public string Extra_1;
    }

    public class ItemCollection : IEnumerable<Item>
    {
        private readonly List<Item> _items;

        public ItemCollection(List<Item> items)
        {
            _items = items;
        }

        public Item GetItem(int id)
        {
            return _items.Find(item => item.ID == id);
        }

        public Item GetItem(string name)
        {
            return _items.Find(item => item.Name == name);
        }

        public IEnumerator<Item> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
