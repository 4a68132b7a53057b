using BMI_CAPP.ic_db;

using CoreB7.debug;

namespace BMI_CAPP.ic_pagemodel
{
    public class Pagemodel_Holder
    {
        static Pagemodel_Global pagemodel_Global_Instance;

        /// <summary>
        /// Created lazily on first read; later reads return the same object, so all pages share one
        /// list.
        /// </summary>
        public static Pagemodel_Global Pagemodel_Global_Instance
        {
            get
            {
                if (pagemodel_Global_Instance == null)
                {
                    pagemodel_Global_Instance = new Pagemodel_Global();
                }
                return pagemodel_Global_Instance;
            }
        }

        /// <summary>
        /// Drops the shared page model; the next read creates a new one, so only the rebuilt pages
        /// listen to it.
        /// </summary>
        public static void Reset_All()
        {
            pagemodel_Global_Instance = null;
        }
    }
}
