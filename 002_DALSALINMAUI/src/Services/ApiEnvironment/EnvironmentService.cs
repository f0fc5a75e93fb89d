/*
 * Keeps one process-wide selected IEnvironmentSettings behind a singleton and lets callers switch
 * it by EnvironmentType. SwitchTo passes the chosen settings to GlobalSetting and the registered
 * IRequestProvider, then stores the type as text in MAUI Preferences. The two mapping methods
 * convert between EnvironmentType and that stored text.
 */
using Microsoft.Maui.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace DALSALIN.MAUI.Services.ApiEnvironment
{
	public sealed class EnvironmentService
	{
		private const string PreferencesEnvironmentTypeKey = "EnvironmentType";
		private const string TestString = "Test";
		private const string QAString = "QA";
		private const string ProdString = "Prod";

		/// <summary>
		/// Only environments added to this list can be selected, and the constructor adds just
		/// Prod.
		/// </summary>
		private readonly IList<IEnvironmentSettings> EnvironmentSettings = new List<IEnvironmentSettings> { };

		private EnvironmentService()
		{
			EnvironmentSettings.Add(new ProdEnvironmentSettings());
			Settings = EnvironmentSettings.First();
		}

		public IEnvironmentSettings Settings
		{
			get;
			private set;
		}

		public IEnvironmentSettings SwitchTo(EnvironmentType type)
		{
			// Single throws InvalidOperationException when the type is not in the list, and it
			// does so before any state changes.
			var setting = EnvironmentSettings.Single(x => x.Type == type);
			Settings = setting;
			GlobalSetting.Instance.ChangeTo(setting);

			var requestProvider = CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetService<IRequestProvider>();
			requestProvider.SwitchApiKey(setting);
			Preferences.Default.Set(PreferencesEnvironmentTypeKey, GetEnvironmentTypeString(type));

			return setting;
		}

		public string[] AvailableEnvironments => EnvironmentSettings.Select(x => x.Type.ToString("G")).ToArray();

		/// <summary>
		/// Matching is exact and case-sensitive, so "qa", null or any unknown text returns Prod.
		/// </summary>
		public EnvironmentType GetEnvironmentType(string type)
		{
			switch (type)
			{
				case TestString:
					return EnvironmentType.Test;
				case QAString:
					return EnvironmentType.QA;
				case ProdString:
					return EnvironmentType.Prod;
				default:
					return EnvironmentType.Prod;
			}
		}

		public string GetEnvironmentTypeString(EnvironmentType type)
		{
			switch (type)
			{
				case EnvironmentType.Test:
					return TestString;
				case EnvironmentType.QA:
					return QAString;
				case EnvironmentType.Prod:
					return ProdString;
				default:
					return ProdString;
			}
		}

		public static EnvironmentService Instance { get; } = new EnvironmentService();
	}
}
