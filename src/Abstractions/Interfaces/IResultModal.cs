namespace com.evrivo.lib.modals.Abstractions.Interfaces;

/// <summary>
/// A modal whose caller waits for an answer.
/// </summary>
public interface IResultModal<T>
{
    T Result { get; }
    bool ResultAvailable { get; }
    Task<T> AwaitResult(bool forceShow = true, long Timeout = TimeSpan.TicksPerHour);
    Task ResetResult();
}
