/*
 * Ties an exception to the project, API url and sync status at which it occurred. The constructor
 * sets all four, and they remain settable afterwards.
 */
namespace Sitemaster.Models
{
	public class TracedMediaErrors
	{
		public TracedMediaErrors(System.Exception ex, long projectId, string apiUrl, IncompleteSyncStatus status)
		{
			this.Exception = ex;
			this.ProjectId = projectId;
			this.ApiUrl = apiUrl;
			this.Status = status;
		}

        #region Property

		public System.Exception Exception { get; set; }

		public long ProjectId { get; set; }

		public string ApiUrl { get; set; }

		public IncompleteSyncStatus Status { get; set; }

        #endregion


	}
}
