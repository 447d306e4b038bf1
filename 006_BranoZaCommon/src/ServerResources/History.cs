/*
 * Sets the FieldService edition and registers one HistoryService endpoint under the
 * FieldServiceServer root.
 */
namespace BranoZa.Common.ServerResources
{
	public class History : Contents
	{
		public ContentPage HistoryService { get; set; }

		public History()
		{
			this.Edition = ServerResource.EditionType.FieldService;
			HistoryService = AddContentPage("HistoryService");
			HistoryService.Path = "/FieldServiceServer/History/HistoryService.svc";
		}
	}
}
