namespace VeltaDex
{
    #region Enumerations

    public enum SYSPROWCFBinding
    {
        RESTHttp,
    }

    #endregion
}
