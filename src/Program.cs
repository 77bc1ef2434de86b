using System;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Entity;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Entity.EntityDetail.EventArgs;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Client
{
    internal static class Program
    {
        /// <summary>
        /// Opens the category dialog: "New [path]" for a new category under the signed-in user or
        /// the category at the path, "Browse path" for the category at the path.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            Startup.Bootstrapper.Initialize();

            var action = args.Length > 0 ? args[0] : null;
            var categoryId = args.Length > 1 ? FindCategory(args[1]) : Guid.Empty;
            System.EventArgs formArgs = null;
            if (action == Actions.New && args.Length == 1)
            {
                formArgs = new NewFormArgs(new ServerCluster.Object.Entity(EntityType.User, Global.Global.LoginUserId));
            }
            else if (action == Actions.New && categoryId != Guid.Empty)
            {
                formArgs = new NewFormArgs(new ServerCluster.Object.Entity(EntityType.Category, categoryId));
            }
            else if (action == Actions.Browse && categoryId != Guid.Empty)
            {
                formArgs = new LoadFormArgs(new EntityBase(EntityType.Category, categoryId));
            }
            if (formArgs == null)
            {
                Console.Error.WriteLine("usage: PELDEBEX.Client.exe New [category/path] | Browse category/path");
                return 1;
            }

            var form = new FrmCategory();
            if (form.PerformAction(action, null, formArgs) == null && action == Actions.Browse)
            {
                return 1;
            }
            Application.Run(form);
            return 0;
        }

        /// <summary>
        /// The category at a path of names from the root, like "Projects/Q1"; Guid.Empty when there is none.
        /// </summary>
        private static Guid FindCategory(string path)
        {
            var categoryId = CategoryDB.GetCategoryRoot().CategoryId;
            foreach (var name in path.Split('/'))
            {
                categoryId = CategoryDB.GetCategoryId(name, categoryId);
                if (categoryId == Guid.Empty)
                {
                    break;
                }
            }
            return categoryId;
        }
    }
}
