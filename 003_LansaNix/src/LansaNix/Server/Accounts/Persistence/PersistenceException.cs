namespace LansaNix.Server.Accounts.Persistence;

/// <summary>The base of the errors the persistence layer raises.</summary>
public abstract class PersistenceException : Exception
{
    protected PersistenceException()
    {
    }

    protected PersistenceException(string message) : base(message)
    {
    }

    protected PersistenceException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
