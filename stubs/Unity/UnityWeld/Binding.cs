// Stand-in for the UnityWeld data-binding plug-in: the [Binding] attribute that marks view-model
// classes and members as bindable.
namespace UnityWeld.Binding
{
	[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Property)]
	public class BindingAttribute : System.Attribute { }
}
