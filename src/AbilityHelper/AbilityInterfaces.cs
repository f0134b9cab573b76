/*
 * Implementations read string settings keyed by Shared.eClothesProperties through IAbilityConfig,
 * and an IAbilitySource turns such a config into a list of AbilityValue entries.
 */
using System.Collections.Generic;

namespace AbilityHelper
{
	public interface IAbilityConfig
	{
		string Get(Shared.eClothesProperties key);
		
		void Set(Shared.eClothesProperties key, string value);
	}
	
	public interface IAbilitySource
	{
		List<AbilityValue> GetAbilities(IAbilityConfig settings);
	}
}
