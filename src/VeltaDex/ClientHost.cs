/*
 * Defines one enumeration value that two names share.
 */
namespace VeltaDex
{
    #region Enumerations

    public enum SYSPROWCFBinding
    {
        RESTHttp,
        /// <summary>
        /// Alias of RESTHttp, so both names equal zero.
        /// </summary>
        WebHttp = RESTHttp,
    }

    #endregion
}
