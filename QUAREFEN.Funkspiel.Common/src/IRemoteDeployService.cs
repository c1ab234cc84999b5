using System.ServiceModel;

namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Contract of deployment service.
    /// </summary>
    [ServiceContract]
    public interface IRemoteDeployService
    {
        /// <summary>
        /// Checks the delivered name.
        /// </summary>
        /// <param name="name">The name to proof.</param>
        /// <returns>The <see cref="CheckNameResultDto"/>.</returns>
        [OperationContract]
        CheckNameResultDto CheckName(string name);
        
        /// <summary>
        /// Checks the delivered responsible data.
        /// </summary>
        /// <param name="firstname">The first name of the responsible.</param>
        /// <param name="lastname">The last name of the responsible.</param>
        /// <param name="mail">The mail of the responsible.</param>
        /// <param name="homepage">The homapage of the responsible.</param>
        /// <returns>The <see cref="CheckResponsibleResultDto"/>.</returns>
        [OperationContract]
        CheckResponsibleResultDto CheckResponsible(string firstname, string lastname, string mail, string homepage);
        
        /// <summary>
        /// Creats the code for the given person and mail.
        /// </summary>
        /// <param name="firstname">The first name of the person.</param>
        /// <param name="mail">The mail of the person.</param>
        [OperationContract]
        void CreateCode(string firstname, string mail);
        
        /// <summary>
        /// Checks the code and mail.
        /// </summary>
        /// <param name="code">The code to proof.</param>
        /// <param name="mail">The mail to proof.</param>
        /// <returns>The <see cref="CheckCodeResultDto"/>.</returns>
        [OperationContract]
        CheckCodeResultDto CheckCode(string code, string mail);
        
        /// <summary>
        /// Deploys all delivered data.
        /// </summary>
        /// <param name="name">The name to proof.</param>
        /// <param name="firstname">The first name of the responsible.</param>
        /// <param name="lastname">The last name of the responsible.</param>
        /// <param name="mail">The mail of the responsible.</param>
        /// <param name="homepage">The homapage of the responsible.</param>
        /// <returns>The <see cref="DeployResultDto"/>.</returns>
        [OperationContract]
        DeployResultDto Deploy(string name, string firstname, string lastname, string mail, string homepage);
        
        /// <summary>
        /// Sends the configuration info mail.
        /// </summary>
        /// <param name="firstname">The first name of the responsible.</param>
        /// <param name="mail">The mail of the responsible.</param>
        /// <param name="htmlMessage">The message to send as a html string.</param>
        /// <returns>The <see cref="SendMailResultDto"/>.</returns>
        [OperationContract]
        SendMailResultDto SendInfoMail(string firstname, string mail, string htmlMessage);
    }
}
