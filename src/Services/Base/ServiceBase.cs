/*
 * Base for services: Initialize stores the AppContext singleton and its AppContextInject in
 * protected fields for subclasses, and Release sets both back to null. Subclasses can use them
 * only between base.Initialize and base.Release.
 */
using Modules.App.Context;
using Modules.App.Context.Inject;
using Common.Tools.Singleton;

namespace Modules.App.Services.Base
{
	public abstract class ServiceBase
	{
		protected AppContext _appContext = null;
		protected AppContextInject _appInject = null;

		protected ServiceBase()
		{
		}

		public virtual void Initialize()
		{
			InitializeInjection ();
		}

		public virtual void Release()
		{
			ReleaseInjection ();
		}

		private void InitializeInjection()
		{
			_appContext = MonoSingleton<AppContext>.Instance;
			_appInject = _appContext.AppContextInject;
		}
		
		private void ReleaseInjection()
		{
			_appInject = null;
			_appContext = null;
		}		
	}
}
