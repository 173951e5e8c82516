namespace PelveBex.Internationalisation
{
    /// <summary>
    /// Keys of the texts IInternationalisationReference.Get gives.
    /// </summary>
    public enum I18nKey
    {
        Loading
    }
}
