/*
 * Execute's result; on failure ErrorMessage holds validation, stderr or exception text.
 */
namespace JalraTix.WindowsTaskScheduler.Models
{
    public class SchedulerResponse
    {
        public bool IsSuccess { get; set; }
        public string ErrorMessage { get; set; }
    }
}
