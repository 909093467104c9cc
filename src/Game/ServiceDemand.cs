/*
 * A plain value holding when a demand starts, how long it lasts, its level and its service.
 */
namespace Game
{
	public struct ServiceDemand
	{
		public int time;
		public int duration;
		public int level;
		public CloudableService service;
		
		public ServiceDemand (int time, int duration, int level, CloudableService service)
		{
			this.time = time;
			this.duration = duration;
			this.level = level;
			this.service = service;
		}
	}
}
