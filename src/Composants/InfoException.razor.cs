/*
 * Renders an exception for display: its message in bold, then, when present, the stack trace
 * inside a collapsible details element, then the inner exception in a second collapsible that
 * hosts another InfoException. Because each nested instance repeats the same steps, an exception
 * chain of any depth appears as nested expandable sections.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace com.evrivo.lib.modals.Composants;

public partial class InfoException : ComponentBase
{
    /// <summary>
    /// Required: BuildRenderTree reads Exception.Message unconditionally, so a null value throws
    /// during render.
    /// </summary>
    [Parameter] public Exception Exception { get; set; }
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        
        // Affichage du message
        __builder.AddMarkupContent(0, "<b>Message : </b>");
        __builder.AddContent(1, Exception.Message);
        
        // Stack Trace expandable
        if (Exception.StackTrace != null)
        {
            __builder.OpenElement(2, "details");
            __builder.AddAttribute(3, "class", "info-exception-detail-container");
            __builder.AddMarkupContent(5, "<summary><b>Stack Trace :</b></summary>\n        ");
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "class", "info-exception-detail-message ");
            __builder.OpenElement(9, "code");
            __builder.AddContent(11, Exception.StackTrace);
            __builder.CloseElement(); 
            __builder.CloseElement(); 
            __builder.CloseElement(); 
        }

        // Inner Exception expandable
        if (Exception.InnerException != null)
        {
            // Affichage du séparateur horizontal
            __builder.AddMarkupContent(12, "<hr>\n    ");
            
            __builder.OpenElement(13, "details");
            __builder.AddAttribute(14, "class", "info-exception-detail-container");
            __builder.AddMarkupContent(16, "<summary><b>Inner Exception :</b></summary>\n        ");
            // Recursion step: the child component receives the inner exception and renders its own
            // message, trace and inner exception in turn.
            __builder.OpenComponent<InfoException>(17);
            __builder.AddComponentParameter(18, "Exception", Exception.InnerException);
            __builder.CloseComponent();
            __builder.CloseElement(); 
        }
    }
}
