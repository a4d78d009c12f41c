namespace com.evrivo.lib.modals.Abstractions.Interfaces;

/// <summary>
/// A modal whose caller waits for an answer.
/// </summary>
public interface IResultModal<T>
{
    T Result { get; }
    bool ResultAvailable { get; }
    Task<T> AwaitResult(bool forceShow = true, long Timeout = 36_000_000_000);
    Task ResetResult();
}
