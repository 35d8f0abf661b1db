using System;
using Telbezo.Palplus.Integration.Driver.Exceptions;
using Telbezo.Palplus.SampleLibrary;
using Telbezo.Palplus.Integration.Driver.Scheduler;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Scheduler
{
	/// <summary>
	///     Holds the configuration for a method used during a job creation
	/// </summary>
	internal class MethodConfiguration
	{
		private readonly ISampleBuilder builder;

		private readonly ParameterCollection parameters = new ParameterCollection();

		/// <summary>
		/// Starts false; setting or updating the parameters sets it.
		/// </summary>
		private bool isDirty;

		/// <summary>
		///     Initializes a new instance of the <see cref="MethodConfiguration" /> class.
		/// </summary>
		/// <param name="definition">The method definition.</param>
		/// <exception cref="ArgumentNullException">definition</exception>
		internal MethodConfiguration(MethodDefinition definition)
		{
			if (definition == null)
			{
				throw new ArgumentNullException("definition");
			}

			Definition = definition;
			builder = definition.CreateBuilder();
		}

		/// <summary>
		/// Gets the sample builder.
		/// </summary>
		public ISampleBuilder Builder { get { return builder; } }

		/// <summary>
		/// Initializes a new instance of the <see cref="MethodConfiguration"/> class.
		/// </summary>
		internal MethodConfiguration(MethodConfiguration other)
		{
			if (other == null)
			{
				throw new ArgumentNullException("other");
			}

			Definition = other.Definition;
			// Shares the other's builder instance instead of calling CreateBuilder again, so both
			// configurations use the same builder.
			builder = other.Builder;

			// Goes through the setter, which fills this instance's own collection and marks the
			// copy dirty.
			Parameters = new ParameterCollection(other.Parameters);
		}

		/// <summary>
		///     Specifies whether the method configuration has been modified since its creation
		/// </summary>
		public bool IsDirty { get { return isDirty; } }

		/// <summary>
		///     Gets the parameters for the <see cref="Definition">method definition.</see>.
		/// </summary>
		/// <value>The parameters for the method.</value>
		public ParameterCollection Parameters
		{
			get
			{
				return parameters;
			}

			internal set
			{
				isDirty = true;

				// Replaces rather than merges; a null value leaves the collection empty.
				parameters.Clear();
				if (value != null)
				{
					parameters.SetValues(value);
				}
			}
		}

		/// <summary>
		///     Sets additional / modified parameters
		/// </summary>
		/// <param name="parameterCollection"></param>
		public void UpdateParameters(ParameterCollection parameterCollection)
		{
			isDirty = true;
			// Merges into the existing values; a null argument changes nothing but still marks the
			// configuration dirty.
			if (parameterCollection != null)
			{
				parameters.SetValues(parameterCollection);
			}
		}

		/// <summary>
		///     Gets the method definition.
		/// </summary>
		/// <value>The method definition.</value>
		public MethodDefinition Definition { get; internal set; }
	}
}
