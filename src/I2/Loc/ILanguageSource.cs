/*
 * Exposes a settable LanguageSourceData on any object holding localization data.
 */
using UnityEngine;

namespace I2.Loc
{
	public interface ILanguageSource
	{
		LanguageSourceData SourceData { get; set; }
	}
}
