namespace com.quateza.offlineclient.DataTypes
{
    /// <summary>
    /// Event data carrying one value.
    /// </summary>
    public class EventArgs<T> : System.EventArgs
    {
        private readonly T value;

        public EventArgs(T value)
        {
            this.value = value;
        }

        public T Value
        {
            get { return value; }
        }
    }
}
