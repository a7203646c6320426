// Stands in for Vuforia's VuforiaAbstractConfiguration (the SDK's settings asset). src/Vuforia/
// VuforiaConfiguration derives from it. Holds the data sets to load/activate and the delayed-start flag.
using UnityEngine;

namespace Vuforia
{
	public class VuforiaAbstractConfiguration : ScriptableObject
	{
		/// <summary>Data sets (by name) loaded and activated when tracking starts.</summary>
		public class DatabaseConfiguration
		{
			public string[] DataSetsToLoad = new string[0];
			public string[] DataSetsToActivate = new string[0];
		}

		/// <summary>General settings.</summary>
		public class GenericVuforiaConfiguration
		{
			/// <summary>When set, Vuforia is not started after the scene loads.</summary>
			public bool DelayedInitialization;
		}

		private static VuforiaAbstractConfiguration s_instance;

		private readonly DatabaseConfiguration m_database = new DatabaseConfiguration();
		private readonly GenericVuforiaConfiguration m_vuforia = new GenericVuforiaConfiguration();

		/// <summary>The first configuration created becomes the instance.</summary>
		public VuforiaAbstractConfiguration()
		{
			if (s_instance == null)
			{
				s_instance = this;
			}
		}

		/// <summary>The project's configuration; one is created on first use if none exists.</summary>
		public static VuforiaAbstractConfiguration Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new VuforiaAbstractConfiguration();
				}
				return s_instance;
			}
		}

		public DatabaseConfiguration DatabaseLoad
		{
			get { return m_database; }
		}

		public GenericVuforiaConfiguration Vuforia
		{
			get { return m_vuforia; }
		}
	}
}
