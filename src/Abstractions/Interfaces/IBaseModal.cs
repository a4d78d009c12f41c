namespace com.evrivo.lib.modals.Abstractions.Interfaces;

/// <summary>
/// A modal that the container stacks in its Modals list.
/// </summary>
public interface IBaseModal
{
}
