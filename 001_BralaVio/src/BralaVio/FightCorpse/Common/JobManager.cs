/*
 * Serves job records by id from a fixed list of six placeholders built in the constructor, with
 * ids 1 to 6 named job1 to job6. The instance is created once when the type initializes, and an
 * unknown id gives null or an empty name.
 */
using System.Collections.Generic;

namespace BralaVio.FightCorpse.Common
{
	public class JobManager
	{
		private List<JobVO> _jobList;
		public JobManager()
		{
			_jobList = new List<JobVO>();
			JobVO jobvo = null;
			for(int i = 1; i < 7; i++)
			{
				jobvo = new JobVO();
				jobvo.id = i;
				jobvo.name = "job" + i;
				jobvo.detail = "this is " + jobvo.name;
				_jobList.Add(jobvo);
			}
		}

		private static readonly JobManager _instance = new JobManager();
		
		public static JobManager Instance
		{
			get
			{
				return _instance;
			}
		}

		public JobVO GetJobVOById(int jobId)
		{
			foreach(JobVO jobVo in _jobList)
			{
				if(jobVo.id == jobId)
					return jobVo;
			}
			return null;
		}

		public string GetJobNameById(int jobId)
		{
			JobVO vo = GetJobVOById(jobId);
			if(vo != null)
				return vo.name;
			return string.Empty;
		}
		
	
	}

	public class JobVO
	{
		public int id = 0;
		public string name = string.Empty;
		public string detail = string.Empty;
		
		public JobVO()
		{
			
		}
	}
}
