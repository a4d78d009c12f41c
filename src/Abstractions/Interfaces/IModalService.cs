namespace com.evrivo.lib.modals.Abstractions.Interfaces;

/// <summary>
/// The service that host apps inject to show modals through the rendered ModalContainer.
/// </summary>
public interface IModalService
{
    IModalContainer? Container { get; set; }
    Task<bool> BooleanResul(string title, string message, string trueBtnText = "Oui", string falseBtnText = "Non");
    Task ShowError(Exception exception);
    Task ShowInfo(string title, string message);
    Task ShowLoading(string title = "Chargement", string? detail = null);
    Task HideLoading();
    Task ShowFullScreenLoading();
    Task HideFullScreenLoading();
    Task Update();
    Task Clear();
    Task<bool> TaskLoading(Task task, string title = "Chargement", string? detail = null);
}
