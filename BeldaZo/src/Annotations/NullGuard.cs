using System;

namespace BeldaZo.Annotations
{
	/// <summary>
	/// Indicates that collection or enumerable value does not contain null elements.
	/// </summary>
	/// <remarks>
	/// Valid for return value, [in] or [out] parameter values and fields.
	/// Can be applied to arrays, generic types or method return values.
	/// </remarks>
	[AttributeUsage(
		AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate | AttributeTargets.Method |
		AttributeTargets.Property)]
	public sealed class ItemNotNullAttribute : Attribute
	{
	}

	/// <summary>
	/// Indicates that collection or enumerable value can contain null elements. 
	/// Opposite to <see cref="ItemNotNullAttribute"/> 
	/// </summary>
	[AttributeUsage(
		AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate | AttributeTargets.Method |
		AttributeTargets.Property)]
	public sealed class ItemCanBeNullAttribute : Attribute
	{
	}

	/// <summary>
	/// Indicates that parameter is invoker name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class InvokerParameterNameAttribute : Attribute
	{
	}


	/// <summary>
	/// Indicates that target must be localized.
	/// Can be used as a property attribute or a parameter attribute.
	/// Can be applied to types, if all properties are to be localized.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class LocalizationRequiredAttribute : Attribute
	{
		/// <summary>
		/// Using the attribute without an argument means localization is required.
		/// </summary>
		public LocalizationRequiredAttribute() : this(true)
		{
		}

		public LocalizationRequiredAttribute(bool required)
		{
			Required = required;
		}

		/// <summary>
		/// Set only through a constructor. The parameterless one passes true.
		/// </summary>
		public bool Required { get; private set; }
	}

	/// <summary>
	/// Indicates that type and all its derived types cannot apply some operators.
	/// Can be applied to classes, structs, interfaces.
	/// </summary>
	/// <example>
	/// Usage examples:
	/// For classes,
	/// [CannotApplyEqualityOperatorAttribute] class Foo; // "==" operand could not be applied to Foo
	/// </example>
	[AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class | AttributeTargets.Struct)]
	public sealed class CannotApplyEqualityOperatorAttribute : Attribute
	{
	}

	/// <summary>
	/// Indicates that the types the marked attribute class is applied to must derive from or implement the given base type.
	/// </summary>
	/// <example>
	/// Usage examples:
	/// For classes,
	/// [BaseTypeRequired(typeof(IMessageHandler<>))] class BaseMessageHandlerAttribute : Attribute;
	/// </example>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	[BaseTypeRequired(typeof(Attribute))]
	public sealed class BaseTypeRequiredAttribute : Attribute
	{
		/// <summary>
		/// AllowMultiple is true, so one attribute class can carry several of these, each naming
		/// one required base type. Because this class is itself marked with typeof(Attribute), only
		/// attribute classes may use it.
		/// </summary>
		public BaseTypeRequiredAttribute([NotNull] Type baseType)
		{
			BaseType = baseType;
		}

		/// <summary>
		/// Fixed once the attribute is constructed, since the setter is private.
		/// </summary>
		[NotNull]
		public Type BaseType { get; private set; }
	}

	/// <summary>
	/// Indicates that the marked parameter is used only while the method runs.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class InstantHandleAttribute : Attribute
	{
	}

	/// <summary>
	/// Indicates that the marked method does not make any observable state changes. The same as System.Diagnostics.Contracts.PureAttribute.
	/// </summary>
	/// <example><code>
	/// [Pure] int Multiply(int x, int y) { return x * y; }
	/// void M() {
	///   Multiply(123, 42); // Waring: Return value of pure method is not used
	/// }
	/// </code></example>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class PureAttribute : Attribute
	{
	}

	/// <summary>
	/// Indicates that the marked method is assertion method, i.e. it halts the control flow if one of the conditions is satisfied. 
	/// To set the condition, mark one of the parameters with <see cref="AssertionConditionAttribute"/> attribute
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class AssertionMethodAttribute : Attribute
	{
	}

	/// <summary>
	/// Indicates the condition parameter of the assertion method. The method itself should be marked by [<see cref="AssertionMethodAttribute"/>] attribute.
	/// The mandatory argument of the attribute is the assertion type. The following assertion types are supported:
	/// <list type="bullet">
	///        <item>
	///            <term>Is_True</term>
	///            <description>Indicates that the marked parameter should be evaluated to true, or "halt in case of false".</description>
	///        </item>
	///        <item>
	///            <term>Is_False</term>
	///            <description>Indicates that the marked parameter should be evaluated to false, or "halt in case of true".</description>
	///        </item>
	///        <item>
	///            <term>Is_Not_Null</term>
	///            <description>Indicates that the marked parameter should be evaluated to non-null, or "halt in case of null".</description>
	///        </item>
	///        <item>
	///            <term>Is_Null</term>
	///            <description>Indicates that the marked parameter should be evaluated to null, or "halt in case of not-null".</description>
	///        </item>
	/// </list>
	/// </summary>
	/// <example><code>
	/// [AssertionMethod]
	/// void NotNullTest([AssertionCondition(AssertionConditionType.Is_Not_Null)] string s);
	/// </code></example>
	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AssertionConditionAttribute : Attribute
	{
		/// <summary>
		/// The condition type is stored unchanged and cannot be altered afterwards.
		/// </summary>
		public AssertionConditionAttribute(AssertionConditionType conditionType)
		{
			ConditionType = conditionType;
		}

		public AssertionConditionType ConditionType { get; private set; }
	}

	/// <summary>
	/// Indicates that the marked method terminates the control flow.
	/// </summary>
	[Obsolete("Use [ContractAnnotation('=> halt')] instead")]
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class TerminatesProgramAttribute : Attribute
	{
	}

	/// <summary>
	/// Indicates that the marked method is a LINQ-like method that passes its source on lazily.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class LinqTunnelAttribute : Attribute
	{
	}

	/// <summary>
	/// Indicates that the marked enumerable parameter is not enumerated by the method.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class NoEnumerationAttribute : Attribute
	{
	}

	/// <summary>
	/// Indicates that the parameter is a regular expression pattern.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class RegexPatternAttribute : Attribute
	{
	}

	/// <summary>
	/// Prevents the Member Reordering feature from tossing members of the marked class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | 
	                AttributeTargets.Interface)]
	public sealed class NoReorderAttribute : Attribute
	{
	}

	/// <summary>
	/// Indicates that the marked class is an ItemsControl.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class XamlItemsControlAttribute : Attribute
	{
	}

	/// <summary>
	/// Indicates that the marked property is the binding of the items of an ItemsControl.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class XamlItemBindingOfItemsControlAttribute : Attribute
	{
	}
	
	/// <summary>
	/// The markers from here through RazorSection have no members and change nothing at run time.
	/// They only tag code for analysis tools. AttributeUsage limits where each may go, and the
	/// compiler rejects any other target.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcMasterAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcModelTypeAttribute : Attribute
	{
	}

	/// <summary>
	/// This one is allowed on methods as well as parameters, unlike the master and model-type
	/// markers above.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
	public sealed class AspMvcPartialViewAttribute : Attribute
	{
	}

	/// <summary>
	/// Can mark a whole class as well as a single method.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
	public sealed class AspMvcSuppressViewErrorAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcDisplayTemplateAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcEditorTemplateAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcTemplateAttribute : Attribute
	{
	}

	/// <summary>
	/// Can be placed on methods and on parameters.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
	public sealed class AspMvcViewAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcViewComponentAttribute : Attribute
	{
	}

	/// <summary>
	/// Accepts methods and parameters, while the view component marker above accepts parameters
	/// only.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
	public sealed class AspMvcViewComponentViewAttribute : Attribute
	{
	}

	/// <summary>
	/// Also allowed on properties, not only on parameters.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
	public sealed class AspMvcActionSelectorAttribute : Attribute
	{
	}

	/// <summary>
	/// Can be placed on parameters and methods.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method)]
	public sealed class RazorSectionAttribute : Attribute
	{
	}

	/// <summary>
	/// The only marker in this group that carries a value. It is valid on constructors, methods and
	/// properties.
	/// </summary>
	[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property)]
	public sealed class CollectionAccessAttribute : Attribute
	{
		/// <summary>
		/// The access type is stored as given and read back through the property of the same name.
		/// </summary>
		public CollectionAccessAttribute(CollectionAccessType collectionAccessType)
		{
			CollectionAccessType = collectionAccessType;
		}

		/// <summary>
		/// Fixed after construction, since the setter is private.
		/// </summary>
		public CollectionAccessType CollectionAccessType { get; private set; }
	}

	/// <summary>
	/// Indicates that the value of the marked element could never be <c>null</c>.
	/// </summary>
	[AttributeUsage(
		AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
		AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event)]
	public sealed class NotNullAttribute : Attribute
	{
	}

	/// <summary>
	/// The conditions an <see cref="AssertionConditionAttribute"/> can name.
	/// </summary>
	public enum AssertionConditionType
	{
		Is_True = 0,
		Is_False = 1,
		Is_Null = 2,
		Is_Not_Null = 3,
	}

	/// <summary>
	/// How a method treats the collection it belongs to; flags, so access types can be combined.
	/// </summary>
	[Flags]
	public enum CollectionAccessType
	{
		None = 0,
		Read = 1,
		ModifyExistingContent = 2,
		UpdatedContent = ModifyExistingContent | 4
	}
}
