/*
 * Holds inspector settings for compiling the Xcode project that Unity generates into a .app and
 * then signing it into a .ipa. The help text gives two rules: the output file name must match the
 * last element of the bundle ID, and both locations must be identical.
 */
using UnityEngine;

[HelpBox("Unity genere un projet XCode et non l'application finale. Ce script permet de faire les etapes de generation supplementaires.")]
[HelpBox("Le nom de fichier (hors dossier et extension) de \"Compile Output\" doit etre identique au dernier element du bundle ID, sinon la signature va echouer.",
                          "Par exemple, com.Company.MyGame_Full doit absolument avoir \"build/MyGame_Full.app\" pour \"Compile Output\"",
                          "Le nom specifie dans \"Sign Location\" peut etre different, par contre",
                          Icon = HelpBoxIconType.Warning)]
[HelpBox("\"Compile Location\" et \"Sign Location\" doivent etre identiques", Icon = HelpBoxIconType.Warning)]
public class iOSCompile : MonoBehaviour
{	
	[ ToolTip( "Generer le fichier d'application (.app)" ) ]	
	public bool compileProject = true;
	
	[ ToolTip( "Emplacement de generation du code" ) ]	
	public string compileLocation = "/Builds";
	
	/// <summary>
	/// Worked example from the help box: bundle ID com.Company.MyGame_Full needs
	/// "build/MyGame_Full.app" here, or signing fails.
	/// </summary>
	[ ToolTip( "Fichier compile (mais sans signature). Voir boite d'aide pour la nomenclature" ) ]	
	public string compileOutput = "build/Game.app";
	
	[ ToolTip( "Projet a compiler, ne devrait jamais avoir a etre modifie" ) ]	
	public string compileTarget = "Unity-iPhone";
	
	[ ToolTip( "Configuration de projet a compiler, ne devrait jamais avoir a etre modifie" ) ]	
	public string compileConfig = "Release";
	
	/// <summary>
	/// Per its tooltip, signing needs the compiled project, so this setting relies on
	/// compileProject being true.
	/// </summary>
	[ ToolTip( "Generer le fichier avec signature (.ipa). Necessite de compiler le projet." ) ]
	public bool signProject = true;
	
	/// <summary>
	/// Must equal compileLocation; both default to "/Builds", so they match until one of them is
	/// edited.
	/// </summary>
	[ ToolTip( "Dossier de sauvegarde. DOIT ETRE IDENTIQUE A \"Compile Location\"" ) ]	
	public string signLocation = "/Builds";
	
	[ ToolTip( "Nom du fichier .ipa qui sera sauvegarde dans \"Sign Location\"" ) ]	
	public string signOutput = "Game.ipa";
	
	[ ToolTip( "Cible pour la signature, ne devrait jamais avoir a etre modifie" ) ]	
	public string signSDK = "iphoneos";
	
	/// <summary>
	/// Empty by default; per the tooltip, Xcode then falls back to the generic "iPhone Developer"
	/// identity.
	/// </summary>
	[ ToolTip( "Nom de l'identite generee par Apple.", 
	                            "Format: \"iPhone Developer: Jean Exemple\"",
	                            "Par defaut, XCode prend \"iPhone Developer\"" ) ]	
	public string signIdentity = "";
	
	/// <summary>
	/// Empty by default; per the tooltip, Xcode then picks a profile from its library by bundle ID.
	/// </summary>
	[ ToolTip( "Fichier .mobileprovision qui sera utilise pour la signature.",
	                            "Par defaut, XCode fait le choix dans sa bibliotheque selon le bundle ID" ) ]	
	public string signProvisioningProfile = "";
}
