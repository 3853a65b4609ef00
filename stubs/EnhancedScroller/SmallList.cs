// Stand-in for EnhancedScroller's SmallList (EnhancedUI.SmallList<T>): a growable list with a public Count.
namespace EnhancedUI {
    public class SmallList<T> {
        public T[] data;
        public int Count = 0;

        public T this[int i] {
            get { return data[i]; }
            set { data[i] = value; }
        }

        public void Add(T item) {
            if (data == null) data = new T[64];
            else if (Count == data.Length) System.Array.Resize(ref data, data.Length * 2);
            data[Count++] = item;
        }
    }
}
