/*
 * Application-facing entry point for the modal system: each method forwards its arguments to the
 * registered IModalContainer and returns its result unchanged. Container is set by ModalContainer
 * when it initializes, so every call requires such a component to have been rendered first; while
 * Container is null, any call throws a NullReferenceException.
 */
using com.evrivo.lib.modals.Abstractions.Interfaces;

namespace com.evrivo.lib.modals;

public class ModalService : IModalService
{
    public IModalContainer? Container { get; set; }
    /// <summary>
    /// Button labels are always passed on explicitly, so through this path the container's own
    /// defaults never apply.
    /// </summary>
    public async Task<bool> BooleanResul(string title, string message, string trueBtnText = "Oui", string falseBtnText = "Non")
    {
        return await Container!.BooleanResul(title,  message, trueBtnText,  falseBtnText);
    }

    public async Task ShowError(Exception exception)
    {
        await Container!.ShowError(exception);
    }
    public async Task ShowInfo(string title, string message)
    {
        await Container!.ShowInfo(title, message);
    }

    public async Task ShowLoading(string title = "Chargement", string? detail = null)
    {
        await Container!.ShowLoading(title, detail);
    }
    public async Task HideLoading()
    {
        await Container!.HideLoading();
    }

    public async Task ShowFullScreenLoading()
    {
        await Container!.ShowFullScreenLoading();
    }
    
    public async Task HideFullScreenLoading()
    {
        await Container!.HideFullScreenLoading();
    }

    public async Task Update()
    {
        await Container!.Update();
    }
    public async Task Clear()
    {
        await Container!.Clear();
    }
    
    public async Task<bool> TaskLoading(Task task, string title = "Chargement", string? detail = null)
    {
        return await Container!.TaskLoading(task, title, detail);
    }
}
