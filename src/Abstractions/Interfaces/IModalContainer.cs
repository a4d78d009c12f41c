namespace com.evrivo.lib.modals.Abstractions.Interfaces;

/// <summary>
/// The component that shows the modals; ModalService forwards every call to it.
/// </summary>
public interface IModalContainer
{
    List<IBaseModal> Modals { get; set; }
    Task Update();
    Task<bool> BooleanResul(string title, string message, string trueBtnText = "Oui", string falseBtnText = "Non");
    Task ShowError(Exception exception);
    Task ShowInfo(string title, string message);
    Task ShowLoading(string title = "Chargement", string? detail = null);
    Task HideLoading();
    Task ShowFullScreenLoading();
    Task HideFullScreenLoading();
    Task Clear();
    Task<bool> TaskLoading(Task task, string title = "Chargement", string? detail = null);
}
