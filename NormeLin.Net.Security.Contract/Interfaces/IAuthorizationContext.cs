using NormeLin.Net.DataObjects.Contract.Enums;
using NormeLin.Net.Security.Contract.DataClasses;
using NormeLin.Net.Security.Contract.Enums;
using NormeLin.Net.Units.Contract.Enums;
using NormeLin.Net.Units.Contract.Interfaces;
using NormeLin.Net.Users.Contract.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace NormeLin.Net.Security.Contract.Interfaces
{
	/// <summary>
	/// Resolves the signed-in user or users' rights on functions, employees and units. The returned
	/// Rights values follow the bit layout of RightsCode.
	/// </summary>
	public interface IAuthorizationContext
	{
		/// <summary>
		/// Wahr wenn mehr als ein Benutzer angemeldet ist.
		/// Im multi Modus haben die angemeldeten Benutzer ihre Benutzer-Key als Index aufsteigend bekommen.
		/// </summary>
		bool MultiUserSupport { get; }

		/// <summary>
		/// Anzahl der angemeldeten Benutzer.
		/// </summary>
		int UserCount { get; }

		/// <summary>
		/// Fügt einen angemeldeten Benutzer hinzu.
		/// </summary>
		/// <param name="user">Benutzer.</param>
		void UserAdd(IUserBase user);

		/// <summary>
		/// Entfernt einen angemeldeten Benutzer aus dem Kontext.
		/// </summary>
		/// <param name="userKey">Benutzer Key des Benutzer.</param>
		void UserRemove(string userKey);

		/// <summary>
		/// Liefert eine Auflistuing der angemeldeten Benutzer nach ihrem Benutzer-Key.
		/// </summary>
		IDictionary<string, string> Users { get; }

		/// <summary>
		/// Liefert den Benutzerschlüssel des Benutzer.
		/// </summary>
		string UserKey { get; }

		/// <summary>
		/// No summary is given, and the name is used as it stands.
		/// </summary>
		bool IsPaPzUser { get; }

		/// <summary>
		/// Liefert zurück, ob der angemeldete Benutzer Vorgesetzter des Mitarbeiters ist.
		/// </summary>
		/// <param name="employeeId">Employee ID.</param>
		/// <returns>Wahr, falls der benuzter Vorgesetzter des Mitarbeiter ist.</returns>
		bool IsUserLeaderOfEmployee(int employeeId, IDbTransaction transaction = null);

		/// <summary>
		/// The date range limits which leadership relations are considered.
		/// </summary>
		IEnumerable<int> GetIdsOfEmployeesAsLeader(DateTime fromDate, DateTime untilDate);

		/// <summary>
		/// Liefert die EmployeeID des angemeldeten Benutzers zurück.
		/// </summary>
		int? EmployeeID { get; }

		/// <summary>
		/// Liefert die EmployeeID des angemeldeten Benutzers zurück.
		/// </summary>
		string EmployeeSyncID { get; }

		/// <summary>
		/// Liefert, nachdem Kriterium der gegebenen Funktion, dessen Funktionalität als lazy loadable object. Die Funktion kann typisiert angegeben werden. Die benutzte Funktion wird aus resultierenden Namen der Funktioneigenschaften abgeleitet.
		/// Die Angabe von an sich bereits typisierten Schlüsseln wie FunctionAreaKey (die Typisierung ist ansonsten unerheblich) ist nicht erlaubt.
		/// </summary>
		/// <param name="functionKey">Typisierung des Funktionsbereichfunktionsschlüssel.</param>
		/// <param name="entityItemID">ID des untergeordneten Schlüssels. Liefert dann die Funktionalität für diesen Unterschlüssel.</param>
		/// <returns>Die Funktionalität.</returns>
		IFunction GetFunctionality<T>(T functionKey, int? entityItemID = null);

		/// <summary>
		/// [en] Retrieves the calling user's rights for a given function area, if the user has EIP-Admin role. Use it from view handlers just to pretender the role. The rights are valid also for context functions of functions area (having function key as FUNC_OTHERS). Do not use it together in view handlers with filter in the corresponding business layer. Do not use it in business layer and view helper together.
		/// [de] Liefert die Rechte des Benutzers zur gegebenen Funktionsbereich, falls der Aufrufer Administrator ist. Sie gelten auch für Untendfunktionen (deren Funktionsschlüssel mit FUNC_OTHERS beginnen). Verwenden Sie es im Ansichtsbehandlungen stattdessen den Admin-Status des Aufrufers nur vorzutäuschen. Verwenden Sie es nicht gleichzeitig im Ansichtsbehandlungen und im Business-Layer die selbe Funktion für einen Datensatz.
		/// </summary>
		/// <param name="functionArea">return wenn der Benutzer ein Administrator ist null.</param>
		/// <returns>The rights if the user acts as administrator otherwise null</returns>
		Rights GetRightsAsAdmin(IFunction functionArea);

		/// <summary>
		/// [en] Retrieves the calling user's rights for a given function area, if the user can act on its own only in a selfservice fashion. Use it from view handlers just to pretender the role. The rights are valid also for context functions of functions area (having function key as FUNC_OTHERS). For CRUD. Do not use it together in view handlers with filter in the corresponding business layer. Do not use it in business layer and view helper together.
		/// [de] Liefert die Rechte des Benutzer on Selfservice zur gegebenen Funktionsbereich. Sie gelten auch für Untendfunktionen (deren Funktionsschlüssel mit FUNC_OTHERS beginnen). Verwenden Sie es im Ansichtsbehandlungen stattdessen den Callercontext auf SSvc nur vorzutäuschen. Verwenden Sie es nicht gleichzeitig im Ansichtsbehandlungen und im Business-Layer die selbe Funktion für einen Datensatz.
		/// </summary>
		/// <param name="functionArea">return im regulären fall null</param>
		/// <returns>The rights if the user acts on SS otherwise null</returns>
		Rights GetRightsOnSelfservice(IFunction functionArea);

		/// <summary>
		/// [en] Retrieves the calling user's rights for a given function area.
		/// [de] Liefert die Rechte des Benutzers zur gegebenen Funktionsbereich.
		/// </summary>
		/// <param name="functionArea">return immer verfügbar</param>
		/// <returns>The rights</returns>
		Rights GetRightsOnAnyDataContext(IFunction functionArea);

		/// <summary>
		/// [en] Gets the rights that the calling user has for the requested data with dataset identified by call parameters (in call stack or by primary key of method parameter). Use it ONLY in view handlers just to pretender the role. The rights are valid also for context functions of functions area (having function key as FUNC_OTHERS). Do not use it together in view handlers with filter in the corresponding business layer. Do not use it in business layer and view helper together.
		/// [de] Liefert die Rechte des Benutzer on Datensatz, identifiert durch primär vorliegende Funktioneparameter or or by primary key of method parameter). Sie gelten auch für Untendfunktionen (deren Funktionsschlüssel mit FUNC_OTHERS beginnen).  Verwenden Sie es im Ansichtsbehandlungen um die Rechte zu Überprüfung. Verwenden Sie es nicht gleichzeitig im Ansichtsbehandlungen und im Business-Layer die selbe Funktion für einen Datensatz.
		/// </summary>
		/// <param name="functionKey">Schlüssel der Funktion</param>
		/// <param name="employeeID">Schlüssel auf Datensatz des Mitarbeiters</param>
		/// <returns>The rights</returns>
		Rights GetRightsOnEmployee(FunctionAreaKey functionKey,
			int? employeeID = null, int? entityItemID = null);

		/// <summary>
		/// [en] Gets the rights that the calling user has for the requested data with dataset identified by call parameters (in call stack or by primary key of method parameter). Use it ONLY in view handlers just to pretender the role. The rights are valid also for context functions of functions area (having function key as FUNC_OTHERS). Do not use it together in view handlers with filter in the corresponding business layer. Do not use it in business layer and view helper together.
		/// [de] Liefert die Rechte des Benutzer on Datensatz, identifiert durch primär vorliegende Funktioneparameter or or by primary key of method parameter). Sie gelten auch für Untendfunktionen (deren Funktionsschlüssel mit FUNC_OTHERS beginnen).  Verwenden Sie es im Ansichtsbehandlungen um die Rechte zu Überprüfung. Verwenden Sie es nicht gleichzeitig im Ansichtsbehandlungen und im Business-Layer die selbe Funktion für einen Datensatz.
		/// </summary>
		/// <param name="functionKey">Schlüssel der Funktion</param>
		/// <param name="employeeSyncId">Schlüssel auf Datensatz des Mitarbeiters</param>
		/// <returns>The rights</returns>
		Rights GetRightsOnEmployee(FunctionAreaKey functionKey,
			string employeeSyncId, int? entityItemId = null);

		/// <summary>
		/// [en] Gets the rights that the calling user has for the requested data with dataset identified by call parameters (in call stack or by primary key of method parameter). Use it ONLY in view handlers just to pretender the role. The rights are valid also for context functions of functions area (having function key as FUNC_OTHERS). Do not use it together in view handlers with filter in the corresponding business layer. Do not use it in business layer and view helper together.
		/// [de] Liefert die Rechte des Benutzer on Datensatz, identifiert durch primär vorliegende Funktioneparameter or or by primary key of method parameter). Sie gelten auch für Untendfunktionen (deren Funktionsschlüssel mit FUNC_OTHERS beginnen).  Verwenden Sie es im Ansichtsbehandlungen um die Rechte zu Überprüfung. Verwenden Sie es nicht gleichzeitig im Ansichtsbehandlungen und im Business-Layer die selbe Funktion für einen Datensatz.
		/// </summary>
		/// <param name="functionArea">Schlüssel der Funktion</param>
		/// <param name="employeeID">Schlüssel auf Datensatz des Mitarbeiters</param>
		/// <returns>The rights</returns>
		Rights GetRightsOnEmployee(IFunction functionArea,
			int? employeeID = null);

		/// <summary>
		/// [en] Gets the rights for the given employees ids that the calling user has for the requested data .
		/// [de] Liefert die durchschnittlichen Rechte an der Datensätze.
		/// </summary>
		/// <param name="function">Schlüssel der Funktion</param>
		/// <param name="employeeIDs">Schlüssel auf Datensatzs der Mitarbeiter</param>
		/// <returns>The mean rights</returns>
		Rights[] GetRightsOnEmployees(IFunction function, params int[] employeeIDs);

		/// <summary>
		/// Gets the rights for the given employees ids that the calling user has for the requested data .
		/// in contexts of self service, user selfservice, management process processing or administrative context.
		/// Throws Exception for mixed application context.
		/// </summary>
		/// <param name="functionArea">Schlüssel der Funktion</param>
		/// <returns>The mean rights</returns>
		Rights GetRightsEmployeesAnyWithApplicationContext(IFunction functionArea,
			bool selfService,
			bool clericalProcessing,
			bool adminTask,
			ApplicationContext sourceApplicationContext);

		/// <summary>
		/// [en] Retrieves the employees having a direct relation to given roles.
		/// [de] Liefert die Menge der Datensätze der Mitarbeiter zurück, die direkt mit der gegebenen Rollen in Verbindung stehen.
		/// </summary>
		/// <param name="roleKeys">The keys of the roles to restrict for.</param>
		/// <returns>All EmployeeIDs member of the given roles.</returns>
		IEnumerable<int> GetEmployeeIDsOnRole(params string[] roleKeys);

		/// <summary>
		/// [en] Retrieves the employees ids for which the callcontext has rights on an employee record. Get the employees items with an or connection.
		/// [de] Liefert die Mitarbeiter Datensätze.
		/// Or Verknüpfung der Rollen (Only for top tree employees).
		/// </summary>
		/// <param name="function">Die betroffene Funktionsbereich.</param>
		/// <param name="minimalRights">Die untere Grenze der zu bewertenden Rechte der Rolle.</param>
		IEnumerable<int> GetAllowedEmployeeIDs(FunctionAreaKey function,
			Rights minimalRights);

		/// <summary>
		/// [en] Retrieves the employees ids for which the callcontext has rights on an employee record. Get the employees items with an or connection.
		/// [de] Liefert die Mitarbeiter Datensätze.
		/// Or Verknüpfung der Rollen (Only for top tree employees).
		/// </summary>
		/// <param name="function">Die betroffene Funktionsbereich.</param>
		/// <param name="minimalRights">Die untere Grenze der zu bewertenden Rechte der Rolle.</param>
		IEnumerable<int> GetAllowedEmployeeIDs(IFunction function,
			Rights minimalRights);

		/// <summary>
		/// Returns unit keys for which the caller reaches at least minimalRights.
		/// </summary>
		IEnumerable<string> GetAllowedUnitKeys(IFunction function,
			Rights minimalRights);

		/// <summary>
		/// A null typ applies no unit type filter.
		/// </summary>
		IEnumerable<IUnit> GetAllowedUnits(IFunction function,
			Rights minimalRights, UnitTyp? typ = null);

		/// <summary>
		/// [en] Gets the rights of the user of the service context
		/// [de] Liefert die Rechte der Benutzer am Service-Einsatz.
		/// Only for RolesFunc.
		/// The rights are valid also for context functions of functions area
		/// (having function key as FUNC_OTHERS).
		/// Do not use it together with filter in the business layer.
		/// Do not use it in business layer and view model proxy together.
		/// </summary>
		Rights GetRightsOnAnyUnitContext(IFunction functionArea);
	}
}
