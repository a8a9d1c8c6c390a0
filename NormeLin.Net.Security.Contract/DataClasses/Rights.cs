using NormeLin.Net.Security.Contract.Enums;
using System;
using System.Collections;
using System.Collections.Generic;

namespace NormeLin.Net.Security.Contract.DataClasses
{
	/// <summary>
	/// HINWEIS: Wegen Kosteneinsparungsgründen, ist die Implementierung 
	/// über ein gestaffeltes Boolean möglich.
	/// </summary>
	[Serializable]
	public class Rights : ICloneable, IFormattable
	{
		/// <summary>
		/// Bit layout follows RightsCode: List 1, Details 2, Modify 4, Create 8, Delete 16, Execute
		/// 32.
		/// </summary>
		private int _Allowed;
		private int _Denied;
		/// <summary>
		/// Priority takes part in equality and hashing but never in permission checks.
		/// </summary>
		private int _Priority;

		/// <summary>
		/// Erstellt neue Rechte welche keinen Lese, Lösch, Ändern oder Anlegebeerechtigung enthalten.
		/// </summary>
		public Rights()
		{
			_Allowed = 0;
			_Denied = 0;
		}

		/// <summary>
		/// Erstellt neue Rechte über die gegebenen Parameter.
		/// </summary>
		/// <param name="allowed">(Erlaubte) Gesetzte Rechte</param>
		/// <param name="denied">Verbotene Rechte</param>
		/// <param name="prio">Priorität (20= Benutzer direkt; 10= Berufs-Rollen; 1= im Hierarchie geerbt von oben)</param>
		/// <remarks>Bei der Berechnung werden verbotene Rechte immer gegenüber erlaubten bevorzugt.</remarks>
		public Rights(RightsCode allowed, RightsCode denied = RightsCode.Empty, int prio = 0)
		{
			// Denial wins at construction. For example, allowed 7 with denied 2 stores allowed 5
			// and denied 2.
			_Allowed = (((int)allowed) & ~((int)denied));
			_Denied = (int)denied;
			_Priority = prio;
		}

		/// <summary>
		/// Erstellt neue Rechte über die gegebenen Parameter.
		/// </summary>
		/// <param name="allowed">(Erlaubte) Gesetzte Rechte</param>
		/// <param name="denied">Verbotene Rechte</param>
		/// <param name="prio">Priorität (20= Benutzer direkt; 10= Berufs-Rollen; 1= im Hierarchie geerbt von oben)</param>
		/// <remarks>Bei der Berechnung werden verbotene Rechte immer gegenüber erlaubten bevorzugt.</remarks>
		public Rights(int allowed, int denied = 0, int prio = 0)
		{
			// Same masking as the enum overload. Any int is accepted, including bits above 32.
			_Allowed = (allowed & ~denied);
			_Denied = denied;
			_Priority = prio;
		}

		/// <summary>
		/// Liefert die Priorität der Rechte.
		/// </summary>
		/// <returns>Die Priorität der Rechte.</returns>
		public int Priority()
		{
			return _Priority;
		}

		/// <summary>
		/// Setzt die Priorität der Rechte.
		/// </summary>
		/// <param name="priority">Die gesetzte Priorität.</param>
		/// <returns>Die neuen Rechte.</returns>
		public Rights Priority(int priority)
		{
			var rights = Clone();
			rights._Priority = priority;

			return rights;
		}

		/// <summary>
		/// Liefert die erlaubten Rechte.
		/// </summary>
		/// <returns>Die erlaubten Rechte.</returns>
		public int Allowed()
		{
			return _Allowed;
		}

		/// <summary>
		/// Setzt die erlaubten Rechte auf den angegebenen Wert.
		/// </summary>
		/// <param name="value">Die zu erlaubenden Rechte.</param>
		/// <returns>Die neuen Rechte.</returns>
		public Rights Allowed(int value)
		{
			// FOR fullAccess performance!
			if ((value & (int)RightsCode.Modify) == (int)RightsCode.Modify) value |= (int)RightsCode.Details; // Implizite Einbeziehung
			var rights = Clone();
			rights._Allowed = value;
			rights._Denied &= ~value;

			return rights;
		}

		/// <summary>
		/// Liefert zurück, ob und welche Zugriffsrechte verboten sind.
		/// </summary>
		/// <returns>Die verbotenen Zugriffsrechte.</returns>
		public int Denied()
		{
			return _Denied;
		}

		/// <summary>
		/// Setzt die verbotenen Zugriffsrechte auf den angegebenen Wert.
		/// </summary>
		/// <param name="value">Die zu verbietenden Rechte.</param>
		/// <returns>Die Rechte.</returns>
		public Rights Denied(int value)
		{
			var rights = Clone();
			rights._Denied = value;
			rights._Allowed &= ~value;

			return rights;
		}
		#region Comparsion

		/// <summary>
		/// Ermittelt die anhand des angegebenen Enum, ob die Rechte
		/// für die gegebene Kombination von Rechten gegeben ist und ob
		/// auch keine dadaurch verbotene Rechte reulstieren.
		/// </summary>
		/// <param name="right">Die Recht auf die man prüfen möchte.</param>
		/// <returns>Ob die Rechten Berechtigungen gegeben sind.</returns>
		public bool CanDo(RightsCode right)
		{
			switch (right)
			{
				case RightsCode.Create: return this.CanCreate();
				case RightsCode.Delete: return this.CanDelete();
				// Empty checks only that nothing is allowed; denied bits are ignored.
				case RightsCode.Empty: return !(this.Allowed() != 0);
				case RightsCode.Execute: return this.CanExecute();
				case RightsCode.FullAccess: return this.HasFullAccess();
				case RightsCode.List: return this.CanList();
				case RightsCode.Modify: return this.CanModify();
				case RightsCode.Details: return this.CanRead();
				default: throw new ArgumentException("Mixed code not allowed", "right");
			}
		}

		/// <summary>
		/// Ermittelt anhand des angegebenen Enum, ob das Recht für die gegebene Kombination von Rechten verboten ist.
		/// </summary>
		/// <param name="right">Die Recht auf die man prüfen möchte.</param>
		/// <returns>Ob das Recht verboten ist.</returns>
		public bool IsDenied(RightsCode right)
		{
			switch (right)
			{
				case RightsCode.Create: return this.DenyCreate();
				case RightsCode.Delete: return this.DenyDelete();
				// Empty checks only that nothing is denied.
				case RightsCode.Empty: return !(this.Denied() != 0);
				case RightsCode.Execute: return this.DenyExecute();
				case RightsCode.FullAccess: return this.DenyFullAccess();
				case RightsCode.List: return this.DenyList();
				case RightsCode.Modify: return this.DenyModify();
				case RightsCode.Details: return this.DenyRead();
				default: throw new ArgumentException("Mixed code not allowed", "right");
			}
		}

		/// <summary>
		/// Kann der Benutzer die Liste sehen?.
		/// </summary>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public bool CanList()
		{
			// True only when the bit is allowed and not denied. The same two-part test is used for
			// every single right.
			return (_Denied & (int)RightsCode.List) != (int)RightsCode.List && (_Allowed & (int)RightsCode.List) == (int)RightsCode.List;
		}

		/// <summary>
		/// Kann der Benutzer die Liste sehen?.
		/// </summary>
		/// <param name="value">Der Wert für die Eigenschaftsinformation.</param>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public Rights CanList(bool value)
		{
			var rights = Clone();
			if (value)
			{
				rights._Allowed |= (int)RightsCode.List;
				rights._Denied &= ~(int)RightsCode.List;
			}
			else
			{
				rights._Allowed &= ~(int)RightsCode.List;
			}

			return rights;
		}

		/// <summary>
		/// Darf der Benutzer die Liste nicht sehen?.
		/// </summary>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public bool DenyList()
		{
			return (_Denied & (int)RightsCode.List) == (int)RightsCode.List;
		}

		/// <summary>
		/// Darf der Benutzer die Liste nicht sehen?.
		/// </summary>
		/// <param name="value">Der Wert für die Eigenschaftsinformation.</param>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public Rights DenyList(bool value)
		{
			var rights = Clone();
			if (value)
			{
				rights._Denied |= (int)RightsCode.List;
				return rights.CanList(false);
			}
			else
			{
				rights._Denied &= ~(int)RightsCode.List;
			}

			return rights;
		}

		/// <summary>
		/// Darf der Benutzer den Datensatz sehen?.
		/// </summary>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public bool CanRead()
		{
			return (_Denied & (int)RightsCode.Details) != (int)RightsCode.Details && (_Allowed & (int)RightsCode.Details) == (int)RightsCode.Details;
		}

		/// <summary>
		/// Darf der Benutzer den Datensatz sehen?.
		/// </summary>
		/// <param name="value">Der Wert für die Eigenschaftsinformation.</param>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public Rights CanRead(bool value)
		{
			var rights = Clone();
			if (value)
			{
				rights._Allowed |= (int)RightsCode.Details;
				rights._Denied &= ~(int)RightsCode.Details;
			}
			else
			{
				rights._Allowed &= ~(int)RightsCode.Details;
			}

			return rights;
		}

		/// <summary>
		/// Darf der Benutzer den Datensatz oder der Liste sehen?.
		/// </summary>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public bool CanView()
		{
			return CanList() || CanRead();
		}

		/// <summary>
		/// Darf der Benutzer den Datensatz nicht sehen?.
		/// </summary>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public bool DenyRead()
		{
			return (_Denied & (int)RightsCode.Details) == (int)RightsCode.Details;
		}

		/// <summary>
		/// Darf der Benutzer den Datensatz nicht sehen?.
		/// </summary>
		/// <param name="value">Der Wert für die Eigenschaftsinformation.</param>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public Rights DenyRead(bool value)
		{
			var rights = Clone();
			if (value)
			{
				rights._Denied |= (int)RightsCode.Details;
				return rights.CanRead(false);
			}
			else
			{
				rights._Denied &= ~(int)RightsCode.Details;
			}

			return rights;
		}

		/// <summary>
		/// Darf der Benutzer den Datensatz ändern?.
		/// </summary>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public bool CanModify()
		{
			return (_Denied & (int)RightsCode.Modify) != (int)RightsCode.Modify && (_Allowed & (int)RightsCode.Modify) == (int)RightsCode.Modify;
		}

		/// <summary>
		/// Darf der Benutzer den Datensatz ändern?.
		/// </summary>
		/// <param name="value">Der Wert für die Eigenschaftsinformation.</param>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public Rights CanModify(bool value)
		{
			var rights = Clone();
			// Granting Modify also grants Details and clears that denial, then applies
			// CanRead(true).
			if (value)
			{
				rights._Allowed |= (int)RightsCode.DetailsModify; // Implizite Einbeziehung
				rights._Denied &= ~(int)RightsCode.Details - (int)RightsCode.Modify; // Implizite Einbeziehung 
				rights = rights.CanRead(true);
			}
			else
			{
				rights._Allowed &= ~(int)RightsCode.Modify;
			}

			return rights;
		}

		/// <summary>
		/// Darf der Benutzer den Datensatz nicht ändern?.
		/// </summary>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public bool DenyModify()
		{
			return (_Denied & (int)RightsCode.Modify) == (int)RightsCode.Modify;
		}

		/// <summary>
		/// Darf der Benutzer den Datensatz nicht ändern?.
		/// </summary>
		/// <param name="value">Der Wert für die Eigenschaftsinformation.</param>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public Rights DenyModify(bool value)
		{
			var rights = Clone();
			if (value)
			{
				rights._Denied |= (int)RightsCode.Modify;
				return rights.CanModify(false);
			}
			else
			{
				rights._Denied &= ~(int)RightsCode.Modify;
			}

			return rights;
		}

		/// <summary>
		/// Darf der Benutzer Datensätze neu anlegen?.
		/// </summary>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public bool CanCreate()
		{
			return (_Denied & (int)RightsCode.Create) != (int)RightsCode.Create && (_Allowed & (int)RightsCode.Create) == (int)RightsCode.Create;
		}

		/// <summary>
		/// Darf der Benutzer Datensätze neu anlegen?.
		/// </summary>
		/// <param name="value">Der Wert für die Eigenschaftsinformation.</param>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public Rights CanCreate(bool value)
		{
			var rights = Clone();
			if (value)
			{
				rights._Allowed |= (int)RightsCode.Create;
				rights._Denied &= ~(int)RightsCode.Create;
			}
			else
			{
				rights._Allowed &= ~(int)RightsCode.Create;
			}

			return rights;
		}

		/// <summary>
		/// Darf der Benutzer Datensätze nicht neu anlegen?.
		/// </summary>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public bool DenyCreate()
		{
			return (_Denied & (int)RightsCode.Create) == (int)RightsCode.Create;
		}

		/// <summary>
		/// Darf der Benutzer Datensätze nicht neu anlegen?.
		/// </summary>
		/// <param name="value">Der Wert für die Eigenschaftsinformation.</param>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public Rights DenyCreate(bool value)
		{
			var rights = Clone();
			if (value)
			{
				rights._Denied |= (int)RightsCode.Create;
				return rights.CanCreate(false);
			}
			else
			{
				rights._Denied &= ~(int)RightsCode.Create;
			}

			return rights;
		}

		/// <summary>
		/// Darf der Benutzer Datensätze löschen?.
		/// </summary>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public bool CanDelete()
		{
			return (_Denied & (int)RightsCode.Delete) != (int)RightsCode.Delete && (_Allowed & (int)RightsCode.Delete) == (int)RightsCode.Delete;
		}

		/// <summary>
		/// Darf der Benutzer Datensätze löschen?.
		/// </summary>
		/// <param name="value">Der Wert für die Eigenschaftsinformation.</param>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public Rights CanDelete(bool value)
		{
			var rights = Clone();
			if (value)
			{
				rights._Allowed |= (int)RightsCode.Delete;
				rights._Denied &= ~(int)RightsCode.Delete;
			}
			else
			{
				rights._Allowed &= ~(int)RightsCode.Delete;
			}

			return rights;
		}

		/// <summary>
		/// Darf der Benutzer Datensätze nicht löschen?.
		/// </summary>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public bool DenyDelete()
		{
			return (_Denied & (int)RightsCode.Delete) == (int)RightsCode.Delete;
		}

		/// <summary>
		/// Darf der Benutzer Datensätze nicht löschen?.
		/// </summary>
		/// <param name="value">Der Wert für die Eigenschaftsinformation.</param>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public Rights DenyDelete(bool value)
		{
			var rights = Clone();
			if (value)
			{
				rights._Denied |= (int)RightsCode.Delete;
				return rights.CanDelete(false);
			}
			else
			{
				rights._Denied &= ~(int)RightsCode.Delete;
			}

			return rights;
		}

		/// <summary>
		/// Darf der Benutzer einen Funktion ausführen (abhängig ausführungsspezifischen Einstellungen)?.
		/// </summary>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public bool CanExecute()
		{
			return (_Denied & (int)RightsCode.Execute) != (int)RightsCode.Execute && (_Allowed & (int)RightsCode.Execute) == (int)RightsCode.Execute;
		}

		/// <summary>
		/// Darf der Benutzer einen Funktion ausführen (abhängig ausführungsspezifischen Einstellungen)?.
		/// </summary>
		/// <param name="value">Der Wert für die Eigenschaftsinformation.</param>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public Rights CanExecute(bool value)
		{
			var rights = Clone();
			if (value)
			{
				rights._Allowed |= (int)RightsCode.Execute;
				rights._Denied &= ~(int)RightsCode.Execute;
			}
			else
			{
				rights._Allowed &= ~(int)RightsCode.Execute;
			}

			return rights;
		}

		/// <summary>
		/// (Option) Darf der Benutzer einen Funktion ausführen?.
		/// </summary>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public bool DenyExecute()
		{
			return (_Denied & (int)RightsCode.Execute) == (int)RightsCode.Execute;
		}

		/// <summary>
		/// (Option) Darf der Benutzer einen Funktion ausführen?.
		/// </summary>
		/// <param name="value">Der Wert für die Eigenschaftsinformation.</param>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public Rights DenyExecute(bool value)
		{
			var rights = Clone();
			if (value)
			{
				rights._Denied |= (int)RightsCode.Execute;
				return rights.CanExecute(false);
			}
			else
			{
				rights._Denied &= ~(int)RightsCode.Execute;
			}

			return rights;
		}

		/// <summary>
		/// Ist der Benutzer auf dem Datensatz vollzugriffsberechtigt?.
		/// </summary>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public bool HasFullAccess()
		{
			// Requires the whole denied value to be zero, including bits outside the six rights,
			// as well as all six allowed bits.
			return _Denied == 0 && (_Allowed & (int)RightsCode.FullAccess) == (int)RightsCode.FullAccess;
		}

		/// <summary>
		/// Ist der Benutzer auf dem Datensatz vollzugriffsberechtigt?.
		/// </summary>
		/// <param name="value">Der Wert für die Eigenschaftsinformation.</param>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public Rights HasFullAccess(bool value)
		{
			var rights = Clone();
			if (value)
			{
				rights._Allowed = (int)RightsCode.FullAccess;
				rights._Denied = 0;
			}
			else
			{
				rights._Allowed = 0;
			}

			return rights;
		}

		/// <summary>
		/// Ist der Benutzer auf dem Datensatz vollzugriffsberechtigt?.
		/// </summary>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public bool DenyFullAccess()
		{
			// True only when all six bits are denied. A partial denial returns false.
			return (_Denied & (int)RightsCode.FullAccess) == (int)RightsCode.FullAccess;
		}

		/// <summary>
		/// Ist der Benutzer auf dem Datensatz vollzugriffsberechtigt?.
		/// </summary>
		/// <param name="value">Der Wert für die Eigenschaftsinformation.</param>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public Rights DenyFullAccess(bool value)
		{
			var rights = Clone();
			if (value)
			{
				rights._Denied |= (int)RightsCode.FullAccess;
				return rights.HasFullAccess(false);
			}
			else
			{
				rights._Denied &= ~(int)RightsCode.FullAccess;
			}

			return rights;
		}

		/// <summary>
		/// Farf der Benutzer DB-Datensatz ändern, hinzufügen, löschen?.
		/// </summary>
		/// <returns>Die Eigenschaftsinformation.</returns>
		public bool CanChange()
		{
			// Looks at Modify, Create and Delete (28) only; Execute does not count. For example,
			// allowed 4 with denied 0 gives true, and allowed 32 gives false.
			return (~_Denied & _Allowed & (int)RightsCode.WriteDelete) > 0;
		}
		#endregion

		#region Merge

		/// <summary>
		/// Vermischt zwei Benutzerrechte zu einem.
		/// </summary>
		/// <param name="masterRights">Die untergeordnetet Rechte deren Rechte bevorzugt werden.</param>
		/// <returns>Die verschmolzenen Rechte.</returns>
		public Rights MergeMaster(Rights masterRights)
		{
			// For null, returns this same instance rather than a copy.
			if (masterRights == null) // Es gibt keine untergeordneten Rechte also verwenden wir wir die übergeordneten;
				return this;

			// Restrictive merge: only rights both sides allow survive, and a denial on either side
			// applies. For example, allowed 7 and 3 give 3; denied 0 and 4 give 4. Priority resets
			// to 0.
			int allowed = Allowed() & masterRights.Allowed();    // erlaube dieselben Zugriffe
			int denied = Denied() | masterRights.Denied();       // verbiete entsprechend eins der Zugriffe
			return new Rights(allowed, denied, 0);
		}

		/// <summary>
		/// Vermischt zwei Benutzerrechte zu einem.
		/// </summary>
		/// <param name="allowed">Die übergeordnet erlaubten Rechte.</param>
		/// <param name="denied">Die übergeordnet verbotenen Rechte.</param>
		/// <returns>Die verschmolzenen Rechte.</returns>
		public Rights MergeMaster(RightsCode allowed, RightsCode denied = RightsCode.Empty)
		{
			// Same restrictive rule with enum codes, and priority resets to 0.
			int allowedMerged = Allowed() & (int)allowed;	// erlaube dieselben Zugriffe
			int deniedMerged = Denied() | (int)denied;    // verbiete entsprechend eins der Zugriffe
			return new Rights(allowedMerged, deniedMerged, 0);
		}

		/// <summary>
		/// Vermischt zwei benachbarte Benutzerrechte zu einem.
		/// </summary>
		/// <param name="siblingRights">Die benachbarte Rechte die hinzugemischt werden sollen.</param>
		/// <returns>Die verschmolzenen Rechte.</returns>
		public Rights MergeSibling(Rights siblingRights)
		{
			if (siblingRights is null)
			{
				return this;
			}
			// Union of both sides. Because Denied is applied last, any denial from either side
			// overrides an allowance. Allowed adds Details where Modify is present. Priority is 0.
			return new Rights().Allowed(this.Allowed() | siblingRights.Allowed()).Denied(this.Denied() | siblingRights.Denied());
		}

		/// <summary>
		/// Optimistic merge. Each side contributes only its effective rights (allowed minus
		/// denied), and the result has no denials. For example, allowed 3 with denied 1 merged with
		/// allowed 4 gives allowed 6.
		/// </summary>
		public Rights MergeAnyOptimistic(Rights siblingRights)
		{
			if (siblingRights is null)
			{
				return this;
			}
			return new Rights(_Allowed & ~_Denied | siblingRights._Allowed & ~siblingRights._Denied, 0, 0);
		}

		/// <summary>
		/// A null or empty sequence yields empty rights. Null elements are skipped, because the
		/// instance merge returns the accumulator unchanged for them.
		/// </summary>
		public static Rights MergeAnyOptimistic(IEnumerable<Rights> siblingsRights)
		{
			var merged = new Rights();
			if (siblingsRights != null)
			{
				foreach (var siblingRights in siblingsRights)
					merged = merged.MergeAnyOptimistic(siblingRights);
			} return merged;
		}

		/// <summary>
		/// Vermischt die Rechte mit den übergeordneten Rechten.
		/// </summary>
		/// <param name="parentRights">Die übergeordneten Rechte die hinzugemischt werden sollen.</param>
		/// <returns>Die verschmolzenen Rechte.</returns>
		public Rights MergeParent(Rights parentRights)
		{
			// With no parent, returns a copy, not this instance.
			if (parentRights == null)
				return this.Clone();

			// Erlaubt ist, was ich oder der Parent erlaube; verboten bleibt, was ich verbiete.
			return parentRights.Allowed(this.Allowed() | parentRights.Allowed())
				.Denied(this.Denied());
		}
		#endregion

		/// <summary>
		/// Maskiert die die Mögliche Menge an Rechten mit der gegebenen Menge
		/// und erstellt daraus neue Rechte.
		/// </summary>
		/// <param name="rightsMask">Die Menge an Rechten für den Hyterese-Filter.</param>
		/// <returns>Die neuen maskierten Rechte.</returns>
		/// <example>
		/// var masked = rights.MaskBy(RightsCode.Details | RightsCode.Modify);
		/// /// könnte zu folgendem Resultat führen:
		/// //rights.CanRead()    -> masked.CanRead()
		/// //            true -> true
		/// //           false -> false
		/// //
		/// //rights.CanModify()  -> masked.CanModify()
		/// //           false -> false
		/// //            true -> true
		/// //
		/// //rights.CanList()    -> masked.CanList()
		/// //            true -> false
		/// //           false -> false
		/// //
		/// //rights.CanCreate() -> masked.CanCreate()
		/// //            true -> false
		/// //           false -> false
		/// //
		/// //rights.CanDelete() -> masked.CanDelete()
		/// //            true -> false
		/// //           false -> false
		/// //
		/// //rights.CanExecute() ->  masked.CanExecute()
		/// //            false1 -> false
		/// //            false2 -> false
		/// //            false3 -> false
		/// //              true -> false
		/// </example>
		public Rights MaskBy(int rightsMask)
		{
			// Keeps only the masked bits on both sides. For example, allowed 7 masked with 6 gives
			// 6. Priority is reset to 0.
			return new Rights(Allowed() & rightsMask, Denied() & rightsMask);
		}

		/// <summary>
		/// Maskiert die die Mögliche Menge an Rechten mit der gegebenen Menge
		/// und erstellt daraus neue Rechte.
		/// </summary>
		/// <param name="rightsMask">Die Menge an Rechten für den Hyterese-Filter.</param>
		/// <returns>Die neuen maskierten Rechte.</returns>
		public Rights MaskBy(RightsCode rightsMask)
		{
			return MaskBy((int)rightsMask);
		} 

		object ICloneable.Clone()
		{
			// Goes through the constructor, so allowed bits that overlap denied bits are dropped
			// again.
			return new Rights(_Allowed, _Denied, _Priority);
		}

		public Rights Clone()
		{
			return new Rights(_Allowed, _Denied, _Priority);
		}

		/// <summary>
		/// Equality includes priority, so identical rights with different priorities are not equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is Rights r)
				return r._Allowed.Equals(_Allowed) && r._Denied.Equals(_Denied) && r._Priority.Equals(_Priority);
			else
				return false;
		}

		public override int GetHashCode()
		{
			// A combined hash. Large allowed values can overflow and wrap, which only affects
			// distribution.
			return _Allowed * 1000000 + _Denied * 1000 + _Priority;
		}

		public override string ToString()
		{
			return ToString(null, null);
		}

		public string ToString(string format, IFormatProvider formatProvider)
		{
			if (formatProvider != null)
			{
				var f = formatProvider.GetFormat(GetType()) as ICustomFormatter;
				if (f != null)
				{
					return f.Format(format, this, formatProvider);
				}
			}
			// "e" prints flag names, "i" prints raw ints, and any other format, including null,
			// falls back to the type name.
			switch (format)
			{
				case "e":
					// Priority is also cast to RightsCode here, so a value such as 10 prints as a
					// flag combination.
					return string.Format("{0}\"A\":{2},\"D\":{3},\"P\":{4}{1}",
						'{', '}',
						((RightsCode)_Allowed),
						((RightsCode)_Denied),
						((RightsCode)_Priority));
				case "i":
					return string.Format("{0}\"A\":{2},\"D\":{3},\"P\":{4}{1}",
						'{', '}', _Allowed, _Denied, _Priority);
				default:
					return base.ToString();
			}
		}
	}
}
