/*
 * Attribute that documents a security check: a Guid id, a global security key, a title and a text
 * describing what the rights affect. Two overloads take enum keys and pass the enum's ToString
 * text on, so all three constructors end in the string version.
 */
using NormeLin.Net.Security.Contract.Enums;
using System;

namespace NormeLin.Net.Security.Contract.DataClasses
{
	/// <summary>
	/// AllowMultiple lets one target carry several check descriptions, and Inherited passes them on
	/// to derived classes and overriding members.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
	public class SecurityCheckDescriptionAttribute : Attribute
	{
		public SecurityCheckDescriptionAttribute(string resourceId,
			FunctionAreaKey globalSecurityContextKey,
			string securityContextTitle, string effectsOfRightsDescription)
			: this(resourceId, globalSecurityContextKey.ToString(), securityContextTitle, effectsOfRightsDescription)
		{
		}

		public SecurityCheckDescriptionAttribute(string resourceId,
			MAPControlsKey globalSecurityContextKey,
			string securityContextTitle, string effectsOfRightsDescription)
		   : this(resourceId, globalSecurityContextKey.ToString(), securityContextTitle, effectsOfRightsDescription)
		{
		}

		public SecurityCheckDescriptionAttribute(string resourceId,
			string globalSecurityContextKey,
			string securityContextTitle, string effectsOfRightsDescription)
		{
			// The id is validated first, so a malformed Guid throws ArgumentException before any
			// null check runs.
			if (!Guid.TryParse(resourceId, out Guid g))
				throw new ArgumentException("Id must be of type Guid", "resourceId");
			Id = g;
			// Null checks run in this order: title, then key, then effects text. Enum keys never
			// reach here as null.
			Title = securityContextTitle ?? throw new ArgumentNullException("securityContextTitle");
			GlobalSecurityKey = globalSecurityContextKey ?? throw new ArgumentNullException("globalSecurityContextKey");
			EffectsOfRights = effectsOfRightsDescription ?? throw new ArgumentNullException("effectsOfRightsDescription");
		}

		public Guid Id { get; }

		public string GlobalSecurityKey { get; }

		public string Title { get; }

		public string EffectsOfRights { get; }
	}
}
