/*
 * Event visibility values and the events client contract: both fetches report through a callback
 * that carries a ResponseStatus, while IncrementEvent returns nothing and takes an unsigned step
 * count.
 */
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
	public enum EventVisibility
	{
		Hidden = 1,
		Revealed = 2,
	}
	
	public interface IEventsClient
	{
		void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);
		
		void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);
		
		void IncrementEvent(string eventId, uint stepsToIncrement);
	}
}
