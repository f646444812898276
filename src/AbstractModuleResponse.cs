/*
 * Base for parsed responses. It holds the context and a status flag, and CheckNeedDeserialize
 * decides from the transport result whether a body has to be parsed.
 */
namespace VLabPlatform
{
    abstract public class AbstractModuleResponse
    {
        public bool ResponseStatus { get; protected set; }
        internal IVLabPlatContext context;

        abstract public object ResponseResult { get; }

        internal AbstractModuleResponse(IVLabPlatContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// A failed transport sets status false, and a successful empty body sets it true. Neither
        /// case needs parsing. A non-empty body returns true and leaves the status at its default
        /// for the subclass to set.
        /// </summary>
        internal bool CheckNeedDeserialize(bool respStatus, string respText)
        {
            if (!respStatus)
            {
                ResponseStatus = false;
                return false;
            }
            if (string.IsNullOrEmpty(respText))
            {
                ResponseStatus = true;
                return false;
            }
            return true;
        }
    }
}
