namespace SELRIREN.Validators.Contracts
{
    /// <summary>
    /// One check of a field's value, with the message shown when the value fails it.
    /// </summary>
    public interface IValidator
    {
        string Message { get; set; }

        bool Check(string value);
    }
}
