using Telvibex.LoggingService;
using Telvibex.PrismServices;

namespace Telvibex.Common
{
    /// <summary>
    /// DataService Base.
    /// </summary>
    public abstract class DataServiceBase
    {
        /// <summary>
        /// The _logging service
        /// </summary>
        protected ILoggingService _loggingService;

        /// <summary>
        /// The drowssap
        /// </summary>
        protected string _drowssap;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataServiceBase"/> class.
        /// </summary>
        public DataServiceBase()
        {
            _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
        }

        /// <summary>
        /// Gets the database connection string.
        /// </summary>
        /// <value>
        /// The database connection string.
        /// </value>
        public virtual string ConnectionString
        {
            get;
        }

        /// <summary>
        /// Initializes the data service with the given password.
        /// </summary>
        /// <param name="password">The password.</param>
        public virtual void Init(string password)
        {
        }

        /// <summary>
        /// Updates the password if necessary.
        /// </summary>
        public virtual void UpdatePasswordIfNecessary()
        {
        }
    }
}
