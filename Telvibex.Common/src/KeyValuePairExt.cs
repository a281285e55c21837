namespace Telvibex.Common
{
    /// <summary>
    /// Key value pair with settable key and value.
    /// </summary>
    /// <typeparam name="TKey">The type of the key.</typeparam>
    /// <typeparam name="TValue">The type of the value.</typeparam>
    public class KeyValuePairExt<TKey, TValue> 
    {
        /// <summary>
        /// The key.
        /// </summary>
        private TKey _key;

        /// <summary>
        /// The value.
        /// </summary>
        private TValue _value;

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyValuePairExt{TKey,TValue}"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public KeyValuePairExt(TKey key, TValue value)
        {
            this._key = key;
            this._value = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyValuePairExt{TKey,TValue}"/> class.
        /// </summary>
        public KeyValuePairExt() : this(default, default)
        {
        }

        /// <summary>
        /// Gets/Sets the key
        /// </summary>
        /// <value>
        /// The key.
        /// </value>
        public TKey Key
        {
            get
            {
                return this._key;
            }

            set
            {
                this._key = value;
            }
        }

        /// <summary>
        /// Gets/Sets the Value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public TValue Value
        {
            get
            {
                return this._value;
            }

            set
            {
                this._value = value;
            }
        }

        /// <summary>
        /// Gets the value as string.
        /// </summary>
        /// <value>
        /// The value as string.
        /// </value>
        public string ValueAsString 
        {
            get 
            {
                if (this._value == null)
                {
                    return null;
                }

                return this._value.ToString();
            }
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="v">The v.</param>
        public void SetValue(TValue v)
        {
            this._value = v;
        }
    }
}
