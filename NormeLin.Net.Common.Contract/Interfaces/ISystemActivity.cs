/*
 * Activity record whose start time is a DateTimeOffset and keeps its offset.
 */
namespace NormeLin.Net.Common.Contract.Interfaces;

using System;

public interface ISystemActivity {
	int ID { get; set; }
	DateTimeOffset ExecutionStart { get; set; }
	string Title { get; set; }
	string AppContext { get; set; }
	int Type { get; set; }
}
