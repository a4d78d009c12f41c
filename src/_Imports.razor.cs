/*
 * Gathers the namespace imports shared by the library's Razor components; as a component it
 * renders nothing.
 */
using System.Runtime.CompilerServices;
using com.evrivo.lib.modals;
using com.evrivo.lib.modals.GenericModals;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace com.evrivo.lib.modals
{
    public partial class _Imports : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
        }
    }
}
