/*
 * Browser and crawler kinds with implicit values; None is 0 and the default. Inserting a member
 * shifts all later numbers.
 */
namespace NormeLin.Net.Common.Contract.Enums;

public enum BrowserTyp {
	None,
	Unknown,
	Opera,
	Edge,
	Chrome,
	Safari,
	Firefox,
	InternetExplorer,
	BotGooglebot,
	BotBingbot,
	BotYahooSlurp,
	BotDuckDuckBot,
	BotBaidu,
	BotYandex,
	BotSogou,
	BotExabot,
	BotMSN,
	BotMajestic,
	BotAhrefs,
	BotSEMRush,
	BotMoz,
	BotScreamingFrog,
	BotFacebook,
	BotPinterest,
	BotOther
}
