@echo off
rem Daily database backup, run by the "DM Image Backup" task that Admin.exe creates (schtasks /SC DAILY /ST 17:00).
rem Firebird's gbak copies the three databases of the Data folder beside this file into its Backup folder.
set DATA=%~dp0Data
set DEST=%~dp0Backup
if not exist "%DEST%" mkdir "%DEST%"
for %%d in (imagem DM Video) do gbak -b -user SYSDBA -password masterkey "localhost:%DATA%\%%d.fdb" "%DEST%\%%d.fbk"
