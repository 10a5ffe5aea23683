/*
 * Resolves a parameter name to its string value for localization.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace I2.Loc
{
	public interface ILocalizationParamsManager
	{
		string GetParameterValue( string Param );
	}
}
